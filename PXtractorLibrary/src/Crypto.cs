using System.Text;

namespace PXtractorLibrary;

/// <summary>
/// The text resources' string encoding, a file-format detail: UTF-16LE bytes, each XORed with the
/// low byte of its position. Applying it twice gives the input back.
/// </summary>
public static class Crypto
{
    public static string DecryptUnicodeString(byte[] data) => Encoding.Unicode.GetString(Xor(data));

    public static byte[] EncryptUnicodeString(string value) => Xor(Encoding.Unicode.GetBytes(value));

    private static byte[] Xor(byte[] data) => data.Select((b, i) => (byte)(b ^ i)).ToArray();
}
