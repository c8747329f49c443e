/*
 * Four categories with explicitly fixed values zero to three, so stored numbers stay stable.
 */
namespace App
{
    public enum Category
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
    }
}
