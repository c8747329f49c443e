namespace Common.Helpers
{
    /// <summary>
    /// None is zero, so a default value means no virtualization was identified.
    /// </summary>
    public enum SystemVirtualizationType
    {
        None,

        /// <summary>
        /// Parallels Desktop.
        /// </summary>
        Parallels,

        /// <summary>
        /// Oracle VirtualBox.
        /// </summary>
        VirtualBox,

        /// <summary>
        /// VMWare Workstation.
        /// </summary>
        VMWare,

        /// <summary>
        /// Microsoft Virtual PC.
        /// </summary>
        MicrosoftVirtualPC,
    }
}
