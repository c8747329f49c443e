/*
 * Three named priority levels; the gaps between 0, 5 and 255 have no names.
 */
namespace App
{
    public enum Priority
    {
        Zero = 0,
        Five = 5,
        Max = 255,
    }
}
