/*
 * Names Direct3D 9 format codes so that a raw 32-bit format value can be cast to a named member.
 * Plain formats use small numbers, and compressed formats use four-character codes packed into one
 * uint.
 */
namespace PXtractorLibrary; // D3DFORMAT.h or D3D9Types.h

/// <summary>
/// Casting a code that has no member, such as 37, gives an unnamed value without an error.
/// </summary>
public enum D3DFORMAT : uint
{
    D3DFMT_UNKNOWN = 0,

    D3DFMT_R8G8B8 = 20,
    D3DFMT_A8R8G8B8 = 21,
    D3DFMT_X8R8G8B8 = 22,
    D3DFMT_R5G6B5 = 23,
    D3DFMT_X1R5G5B5 = 24,
    D3DFMT_A1R5G5B5 = 25,
    D3DFMT_A4R4G4B4 = 26,
    D3DFMT_R3G3B2 = 27,
    D3DFMT_A8 = 28,
    D3DFMT_A8R3G3B2 = 29,
    D3DFMT_X4R4G4B4 = 30,
    D3DFMT_A2B10G10R10 = 31,
    D3DFMT_A8B8G8R8 = 32,
    D3DFMT_X8B8G8R8 = 33,
    D3DFMT_G16R16 = 34,
    D3DFMT_A2R10G10B10 = 35,
    D3DFMT_A16B16G16R16 = 36,

    D3DFMT_A8P8 = 40,
    D3DFMT_P8 = 41,

    D3DFMT_L8 = 50,
    D3DFMT_A8L8 = 51,
    D3DFMT_A4L4 = 52,

    D3DFMT_V8U8 = 60,
    D3DFMT_L6V5U5 = 61,
    D3DFMT_X8L8V8U8 = 62,
    D3DFMT_Q8W8V8U8 = 63,
    D3DFMT_V16U16 = 64,
    D3DFMT_A2W10V10U10 = 67,

    D3DFMT_D16_LOCKABLE = 70,
    D3DFMT_D32 = 71,
    D3DFMT_D15S1 = 73,
    D3DFMT_D24S8 = 75,
    D3DFMT_D24X8 = 77,
    D3DFMT_D24X4S4 = 79,
    D3DFMT_D16 = 80,

    D3DFMT_D32F_LOCKABLE = 82,
    D3DFMT_D24FS8 = 83,

    D3DFMT_D32_LOCKABLE = 84,
    D3DFMT_S8_LOCKABLE = 85,

    D3DFMT_L16 = 81,

    D3DFMT_VERTEXDATA = 100,
    D3DFMT_INDEX16 = 101,
    D3DFMT_INDEX32 = 102,

    D3DFMT_Q16W16V16U16 = 110,

    D3DFMT_R16F = 111,
    D3DFMT_G16R16F = 112,
    D3DFMT_A16B16G16R16F = 113,

    D3DFMT_R32F = 114,
    D3DFMT_G32R32F = 115,
    D3DFMT_A32B32G32R32F = 116,

    D3DFMT_CxV8U8 = 117,

    D3DFMT_A1 = 118,

    D3DFMT_A2B10G10R10_XR_BIAS = 119,

    D3DFMT_BINARYBUFFER = 199,
    /// <summary>
    /// 0x7fffffff is the Direct3D marker that forces a 32-bit enum size; it describes no pixel
    /// layout.
    /// </summary>
    D3DFMT_FORCE_DWORD = 0x7fffffff,

    /// <summary>
    /// Each four-character code puts its first character in the lowest byte: '1'&lt;&lt;24 |
    /// 'T'&lt;&lt;16 | 'X'&lt;&lt;8 | 'D' is 0x31545844, whose little-endian bytes read D, X, T, 1.
    /// </summary>
    D3DFMT_DXT1 = ('1' << 24) | ('T' << 16) | ('X' << 8) | 'D',
    D3DFMT_DXT2 = ('2' << 24) | ('T' << 16) | ('X' << 8) | 'D',
    D3DFMT_DXT3 = ('3' << 24) | ('T' << 16) | ('X' << 8) | 'D',
    D3DFMT_DXT4 = ('4' << 24) | ('T' << 16) | ('X' << 8) | 'D',
    D3DFMT_DXT5 = ('5' << 24) | ('T' << 16) | ('X' << 8) | 'D',

    DX10 = ('0' << 24) | ('1' << 16) | ('X' << 8) | 'D',

    /// <summary>
    /// ATI1 and the BC4 spellings are separate values, as are ATI2 and the BC5 spellings below, so
    /// a check for one spelling does not match the others.
    /// </summary>
    ATI1 = ('1' << 24) | ('I' << 16) | ('T' << 8) | 'A',
    BC4U = ('U' << 24) | ('4' << 16) | ('C' << 8) | 'B', // compatible with unreal 4
    BC4S = ('S' << 24) | ('4' << 16) | ('C' << 8) | 'B', // compatible with unreal 4

    ATI2 = ('2' << 24) | ('I' << 16) | ('T' << 8) | 'A',
    BC5U = ('U' << 24) | ('5' << 16) | ('C' << 8) | 'B', // compatible with unreal 4
    BC5S = ('S' << 24) | ('5' << 16) | ('C' << 8) | 'B' // compatible with unreal 4
}
