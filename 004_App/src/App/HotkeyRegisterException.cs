/*
 * Exception for hotkey registration failures, with an optional inner exception carrying the
 * underlying cause.
 */
using System;
using System.Windows;

namespace App
{
    public sealed class HotkeyRegisterException: Exception
    {
        public HotkeyRegisterException(string message) : base(message)
        {
            
        }

        public HotkeyRegisterException(string message, Exception innserException) : base(message, innserException)
        {
            
        }
    }
}
