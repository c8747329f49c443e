/*
 * Six view states numbered one through six, so zero, the default value, names no member.
 */
namespace App
{
    public enum ViewState
    {
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
    }
}
