/*
 * Five priority levels with explicit int values zero through four.
 */
namespace App
{
    public enum Priority2 : int
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
    }
}
