/*
 * Four modes with explicit values zero through three, which casts and stored numbers rely on.
 */
namespace App
{
    public enum Mode
    {
        Mode0 = 0,
        Mode1 = 1,
        Mode2 = 2,
        Mode3 = 3,
    }
}
