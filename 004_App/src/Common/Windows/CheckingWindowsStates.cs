/*
 * Steps of the update check, shown by UpdateWindow.
 */
namespace Common.Windows
{
    public enum CheckingWindowsStates
    {
        CheckingForUpdate = 0,
        NoUpdate = 1,
        NeedUpdate = 2,
        Downloading = 3,
        Verifing = 4,
        ErrorOccurred = 5
    }
}
