/*
 * Seven stages numbered zero to six, where member Stage22 holds the value two.
 */
namespace App
{
    public enum Stage2
    {
        Stage0 = 0,
        Stage1 = 1,
        Stage22 = 2,
        Stage3 = 3,
        Stage4 = 4,
        Stage5 = 5,
        Stage6 = 6,
    }
}
