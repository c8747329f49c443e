/*
 * Maps a value to a scaled value; the scaling rule is left to implementers.
 */
namespace App
{
    public interface IScaler
    {
        double Scale(double value);
    }
}
