/*
 * Decodes a hotkey window message into its key and modifier. Any other message type yields null
 * from GetHotkeyInfo.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace App
{
    public sealed class HotkeyInfo
    {
        private const int WM_HOTKEY = 0x0312;

        private HotkeyInfo(IntPtr lParamValue)
        {
            int lParamInt = (int)lParamValue;

            // The high 16 bits of lParam become the key and the low 16 bits the modifier; for
            // example, 0x00410002 gives Key 0x41 and Modifier 2.
            Key = (CodeFlags)((lParamInt >> 16) & 0xFFFF);
            Modifier = (Options)(lParamInt & 0xFFFF);
        }

        public CodeFlags Key
        { get; private set; }

        public Options Modifier
        {
            get; private set;
        }

        public static HotkeyInfo GetHotkeyInfo(int filterMessageType, IntPtr lParamValue)
        {
            if (IsHotkeyNotification(filterMessageType))
                return new HotkeyInfo(lParamValue);
            else
                return null;
        }

        public static bool IsHotkeyNotification(int filterMessageType)
        {
            return filterMessageType == WM_HOTKEY;
        }

    }
}
