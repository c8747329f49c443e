namespace Common.Helpers
{
    /// <summary>
    /// Unknown is first, so an uninitialised Platform value reads as Unknown.
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// Unknown platform.
        /// </summary>
        Unknown,

        /// <summary>
        /// X86 (32-bit platform).
        /// </summary>
        X86,

        /// <summary>
        /// X64 (64-bit platform).
        /// </summary>
        X64,
    }
}
