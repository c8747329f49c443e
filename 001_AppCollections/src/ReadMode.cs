/*
 * Names three read modes as integers, from None at zero to 255.
 */
namespace App.Collections
{
    /// <summary>
    /// Read modes.
    /// </summary>
    [Metadata("Doe, Jordan")]
    public enum ReadMode : int
    {
        None = 0,

        Standard = 5,

        Maximum = byte.MaxValue
    }
}
