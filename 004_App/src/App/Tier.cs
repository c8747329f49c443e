/*
 * Five numbered tiers running from 0 to 4, in ascending order.
 */
namespace App
{
    public enum Tier
    {
        Tier0 = 0,
        Tier1 = 1,
        Tier2 = 2,
        Tier3 = 3,
        Tier4 = 4,
    }
}
