/*
 * Five ordered stages stored in one byte each, starting at zero.
 */
namespace App
{
    public enum Stage : byte
    {
        Stage0 = 0,
        Stage1 = 1,
        Stage2 = 2,
        Stage3 = 3,
        Stage4 = 4,
    }
}
