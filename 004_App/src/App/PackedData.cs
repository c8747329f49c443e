/*
 * Native-layout struct that mixes int slots with pointer-sized handles.
 */
using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// Sequential layout keeps the declared field order in memory, so reordering fields changes the
    /// native layout. The nint fields are 4 or 8 bytes depending on process bitness, so the struct
    /// size and field offsets differ between 32-bit and 64-bit runs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PackedData
    {
        public int Slot01;
        public nint Pointer02;
        public int Slot03;
        public nint Pointer04;
        public int Slot05;
        public int Slot06;
        public int Slot07;
        public int Slot08;
        public int Slot09;
        public int Slot10;
        public int Slot11;
        public int Slot12;
        public int Slot13;
        public int Slot14;
        public int Slot15;
        public int Slot16;
        public int Slot17;
    }
}
