/*
 * Holds four single-precision floats in a value type visible only within this assembly.
 */
namespace App
{
    internal struct FloatQuad
    {
        public float Component1;
        public float Component2;
        public float Component3;
        public float Component4;
    }
}
