/*
 * Three numbered phases a popup can be in.
 */
namespace App
{
    public enum PopupState
    {
        Phase0 = 0,
        Phase1 = 1,
        Phase2 = 2,
    }
}
