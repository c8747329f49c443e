/*
 * Every member has an explicit value, so declaration order does not affect the numbers.
 */
namespace App
{
    public enum Option
    {
        Code1 = 1,
        /// <summary>
        /// Listed out of numeric order, and the values 13, 15 and 18 have no member.
        /// </summary>
        Code8 = 8,
        Code2 = 2,
        Code3 = 3,
        Code4 = 4,
        Code5 = 5,
        Code6 = 6,
        Code7 = 7,
        Code9 = 9,
        Code10 = 10,
        Code11 = 11,
        Code12 = 12,
        Code14 = 14,
        Code16 = 16,
        Code17 = 17,
        Code19 = 19,
        Code20 = 20,
        Code21 = 21,
        Code22 = 22,
        Code23 = 23,
    }
}
