/*
 * Names fifteen raster operation codes as int values; each value fits in the low three bytes, so
 * the top byte is always zero.
 */
namespace App.Collections
{
    /// <summary>
    /// Raster operation codes.
    /// </summary>
    [Metadata("Doe, Jordan")]
    public enum ColorCode : int
    {
        /// <summary>
        /// All fifteen values are distinct, so a cast from int maps back to at most one name.
        /// </summary>
        Shade01 = 0xCC0020,
        Shade02 = 0xEE0086,
        Shade03 = 0x8800C6,
        Shade04 = 0x660046,
        Shade05 = 0x440328,
        Shade06 = 0x330008,
        Shade07 = 0x1100A6,
        Shade08 = 0xC000CA,
        Shade09 = 0xBB0226,
        Shade10 = 0xF00021,
        Shade11 = 0xFB0A09,
        Shade12 = 0x5A0049,
        Shade13 = 0x550009,
        Shade14 = 0x000042,
        Shade15 = 0xFF0062
    }
}
