/*
 * Names each of the 32 single bits of a uint, counting from one, so PX_BIT_n equals 1u << (n - 1).
 */
namespace PXtractorLibrary;

[Flags]
public enum PX_BITS : uint
{
    PX_BIT_1 = 1u << 0,
    PX_BIT_2 = 1u << 1,
    PX_BIT_3 = 1u << 2,
    PX_BIT_4 = 1u << 3,
    PX_BIT_5 = 1u << 4,
    PX_BIT_6 = 1u << 5,
    PX_BIT_7 = 1u << 6,
    PX_BIT_8 = 1u << 7,
    PX_BIT_9 = 1u << 8,
    PX_BIT_10 = 1u << 9,
    PX_BIT_11 = 1u << 10,
    PX_BIT_12 = 1u << 11,
    PX_BIT_13 = 1u << 12,
    PX_BIT_14 = 1u << 13,
    PX_BIT_15 = 1u << 14,
    PX_BIT_16 = 1u << 15,
    PX_BIT_17 = 1u << 16,
    PX_BIT_18 = 1u << 17,
    PX_BIT_19 = 1u << 18,
    PX_BIT_20 = 1u << 19,
    PX_BIT_21 = 1u << 20,
    PX_BIT_22 = 1u << 21,
    PX_BIT_23 = 1u << 22,
    PX_BIT_24 = 1u << 23,
    PX_BIT_25 = 1u << 24,
    PX_BIT_26 = 1u << 25,
    PX_BIT_27 = 1u << 26,
    PX_BIT_28 = 1u << 27,
    PX_BIT_29 = 1u << 28,
    PX_BIT_30 = 1u << 29,
    PX_BIT_31 = 1u << 30,
    /// <summary>
    /// The uint base type makes this bit 2147483648; as an int it would be negative.
    /// </summary>
    PX_BIT_32 = 1u << 31
}
