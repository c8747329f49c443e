/*
 * Names two modifier keys with separate bit values, so Alt | Control gives 3.
 */
namespace App
{
    public enum HotKeyModifier
    {
        Alt = 1,
        Control = 2,
    }
}
