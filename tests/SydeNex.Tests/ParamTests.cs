/*
 * Checks Param's two float converters: ConvertToIComparable reinterprets the float's bytes as the
 * parameter type, while ValueConvertToIComparable converts the float's numeric value.
 */
using System;
using Xunit;
using static SydeNex.Param;

namespace SydeNex.Tests
{
    public class ParamTests
    {
        /// <summary>
        /// Gives a float with exactly the bytes of bits, so each test can choose the raw input.
        /// </summary>
        private static float FloatWithBits(int bits)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }

        [Fact]
        public void ConvertToIComparable_ReadsTheFloatsRawBytesAsTheParamType()
        {
            // The 8-bit branch takes the first byte.
            Assert.Equal((sbyte)-1, Assert.IsType<sbyte>(ConvertToIComparable(ParamType.Int8, FloatWithBits(0x000000FF))));
            Assert.Equal((byte)0xFF, Assert.IsType<byte>(ConvertToIComparable(ParamType.UInt8, FloatWithBits(0x000000FF))));
            // The reflective branch reads the leading bytes through BitConverter.
            Assert.Equal(123456789, Assert.IsType<int>(ConvertToIComparable(ParamType.Int32, FloatWithBits(123456789))));
            // On a little-endian machine the bytes are CD AB 01 00, so the first two give 0xABCD
            // and the 0x01 is dropped.
            Assert.Equal((ushort)0xABCD, Assert.IsType<ushort>(ConvertToIComparable(ParamType.UInt16, FloatWithBits(0x0001ABCD))));
            Assert.Equal(1.5f, Assert.IsType<float>(ConvertToIComparable(ParamType.Float, 1.5f)));
        }

        [Fact]
        public void ValueConvertToIComparable_RoundsThroughConvertAndTruncatesThe8BitTypes()
        {
            Assert.Equal((short)3, Assert.IsType<short>(ValueConvertToIComparable(ParamType.Int16, 2.7f)));
            // Convert rounds halves to even, so 2.5 gives 2, while 2.7 above gives 3.
            Assert.Equal(2u, Assert.IsType<uint>(ValueConvertToIComparable(ParamType.UInt32, 2.5f)));
            Assert.Equal((byte)2, Assert.IsType<byte>(ValueConvertToIComparable(ParamType.UInt8, 2.7f)));
            // The cast truncates toward zero, so -2.7 gives -2, not the -3 that rounding would
            // give.
            Assert.Equal((sbyte)-2, Assert.IsType<sbyte>(ValueConvertToIComparable(ParamType.Int8, -2.7f)));
        }
    }
}
