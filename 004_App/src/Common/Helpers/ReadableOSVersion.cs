/*
 * Lists Windows releases from NT 3.51 to Windows 8 Server, with Unknown placed first so that it is
 * the zero default.
 */
namespace Common.Helpers
{
    public enum ReadableOSVersion
    {
        Unknown,

        /// <summary>
        /// Values are implicit and positional, so inserting a member renumbers every member after
        /// it.
        /// </summary>
        WindowsNT3_51,
        WindowsNT4_0,
        WindowsNT4_0Server,
        Windows95,
        Windows95OSR2,
        Windows98,
        Windows98SecondEdition,
        WindowsMe,
        Windows2000,
        WindowsXP,
        WindowsServer2003,
        WindowsVista,
        WindowsServer2008,
        WindowsSeven,
        WindowsServer2008R2,
        WindowsEight,
        WindowsEightServer,
    }
}
