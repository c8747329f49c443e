/*
 * Value type made of four ints, two shorts and a native-sized pointer, all private and without
 * accessors.
 */
namespace App
{
    public struct NativeRecord
    {
        private int value1;
        private int value2;
        private int value3;
        private int value4;
        private short word1;
        private short word2;
        private nint pointer;
    }
}
