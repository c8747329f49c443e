/*
 * Event data that pairs a hotkey's data with the key and modifier decoded from its notification;
 * both are set once in the constructor and are read-only to callers.
 */
using System;
using System.Windows;

namespace App
{
    public sealed class HotkeyEventArgs: EventArgs
    {
        private HotkeyInfo _hotkeyInfo;
        private HotkeyData _hotkey;

        public HotkeyEventArgs(HotkeyData hotkey, HotkeyInfo hotkeyInfo)
        {
            HotkeyInfo = hotkeyInfo;
            Hotkey = hotkey;
        }

        public HotkeyInfo HotkeyInfo
        {
            get { return _hotkeyInfo; }
            private set { _hotkeyInfo = value; }
        }

        public HotkeyData Hotkey
        {
            get { return _hotkey; }
            private set { _hotkey = value; }
        }
    }
}
