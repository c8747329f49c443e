/*
 * Declares P/Invoke bindings to the user32 functions that register and release system-wide hot
 * keys for a window handle.
 */
using System.Runtime.InteropServices;

namespace App
{
    public static class HotKeyNative
    {
        /// <summary>
        /// Returns false when registration fails, such as when the combination is already taken.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool RegisterHotKey(
            nint hWnd,
            int id,
            int modifiers,
            int virtualKey
            );
        /// <summary>
        /// The id must match the one used at registration.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool UnregisterHotKey(
            nint hWnd,
            int id
            );
    }
}
