using System;

namespace App.Interop
{
    public static class ColorHelper
    {
        /// <summary>
        /// The radius of the colour wheel drawn in a box of these half-sizes: the smaller one, so
        /// that the wheel fits.
        /// </summary>
        public static int GetRadius(int halfWidth, int halfHeight)
        {
            return Math.Min(halfWidth, halfHeight);
        }
    }
}
