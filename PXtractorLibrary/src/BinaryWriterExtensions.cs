using System.Numerics;
using System.Text;
using PXtractorLibrary;

namespace BinaryWriterEx
{
    public static class BinaryWriterExtensions
    {
        /// <summary>
        /// Writes a PXString: an int byte count and the UTF-8 bytes, with a trailing NUL counted in
        /// when nullTerminated is set.
        /// </summary>
        public static void WritePXString(this BinaryWriter writer, string? value, bool nullTerminated = false)
        {
            var bytes = Encoding.UTF8.GetBytes((value ?? string.Empty) + (nullTerminated ? "\0" : string.Empty));
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        public static void Write(this BinaryWriter writer, Vector3 value)
        {
            writer.Write(value.X);
            writer.Write(value.Y);
            writer.Write(value.Z);
        }

        public static void Write(this BinaryWriter writer, PXColor value)
        {
            writer.Write(value.R);
            writer.Write(value.G);
            writer.Write(value.B);
            writer.Write(value.A);
        }

        public static void Write(this BinaryWriter writer, PXSphere value)
        {
            writer.Write(value.Position);
            writer.Write(value.Radius);
        }

        public static void Write(this BinaryWriter writer, PXBox value)
        {
            writer.Write(value.Min);
            writer.Write(value.Max);
        }

        /// <summary>
        /// Writes a text resource's translation as TextResourceReader reads it: the byte count,
        /// the constants 5, 0, 1 and the encoded text.
        /// </summary>
        public static void WriteWideString(this BinaryWriter writer, string value)
        {
            var bytes = Crypto.EncryptUnicodeString(value);
            writer.Write(bytes.Length);
            writer.Write(5);
            writer.Write(0);
            writer.Write(1);
            writer.Write(bytes);
        }
    }
}

namespace PXtractorLibrary.Starshine
{
    /// <summary>
    /// Named by the .sli writer's using static; the writes themselves are in BinaryWriterEx.
    /// </summary>
    public static class BinaryWriterExtensions
    {
    }
}
