/*
 * Extension readers for the little-endian binary layouts of the resource files, in two groups. The
 * sequential readers take fields at the reader's current position in a fixed order that mirrors
 * the BinaryWriterEx writers. The *AndAssert variants throw InvalidDataException when a value
 * falls outside the given set, so parsing stops at the first field that does not match. The offset
 * readers instead jump to an absolute position, read a length-prefixed value and seek back, so
 * they can be mixed with sequential reads of a table. The second class, in the Starshine
 * namespace, only forwards the int assert.
 */
using System.Numerics;
using System.Text;
using PXtractorLibrary;
using PXtractorLibrary.Serializable;

namespace BinaryReaderEx
{
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// A PXString is an int byte count followed by the UTF-8 bytes; a trailing NUL is dropped.
        /// </summary>
        public static string ReadPXString(this BinaryReader reader)
        {
            // The count is in bytes, not characters, so "é" takes 2. A negative count makes
            // ReadBytes throw, and a count past the end of the stream returns fewer bytes without
            // an error.
            var length = reader.ReadInt32();
            // TrimEnd removes every trailing NUL, not just one, so a string written with
            // nullTerminated set reads back without its terminator.
            return Encoding.UTF8.GetString(reader.ReadBytes(length)).TrimEnd('\0');
        }

        /// <summary>
        /// Each variant reads one value of its type and hands it to Assert. Called with no values,
        /// it just reads and returns the field, which is how a field is skipped, as with the Power
        /// float in MaterialResourceReader.
        /// </summary>
        public static int ReadInt32AndAssert(this BinaryReader reader, params int[] allowed) => Assert(reader.ReadInt32(), allowed);
        public static uint ReadUInt32AndAssert(this BinaryReader reader, params uint[] allowed) => Assert(reader.ReadUInt32(), allowed);
        public static ushort ReadUint16AndAssert(this BinaryReader reader, params ushort[] allowed) => Assert(reader.ReadUInt16(), allowed);
        public static short ReadInt16AndAssert(this BinaryReader reader, params short[] allowed) => Assert(reader.ReadInt16(), allowed);
        public static byte ReadByteAndAssert(this BinaryReader reader, params byte[] allowed) => Assert(reader.ReadByte(), allowed);
        public static float ReadSingleAndAssert(this BinaryReader reader, params float[] allowed) => Assert(reader.ReadSingle(), allowed);

        /// <summary>
        /// Returns the value when no values are given or it is one of them.
        /// </summary>
        private static T Assert<T>(T value, T[] allowed)
        {
            // An empty list accepts any value. Otherwise the value must equal one of the given
            // ones, e.g. reading 9 with allowed {3} throws "Unexpected value 9, expected one of
            // 3."
            if (allowed.Length > 0 && !allowed.Contains(value))
            {
                throw new InvalidDataException($"Unexpected value {value}, expected one of {string.Join(", ", allowed)}.");
            }

            return value;
        }

        public static void AssertEndOFile(this BinaryReader reader)
        {
            // Length and Position need a seekable stream, as the MemoryStream the resource readers
            // wrap is. Leftover bytes mean the layout read so far does not match the file.
            var remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            if (remaining != 0)
            {
                throw new InvalidDataException($"Expected end of file, but {remaining} bytes remain.");
            }
        }

        /// <summary>
        /// X, Y, Z as three floats, 12 bytes, the order BinaryWriterEx writes a Vector3 in.
        /// </summary>
        public static Vector3 ReadVector3(this BinaryReader reader) => new(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

        /// <summary>
        /// R, G, B, A as four floats, 16 bytes.
        /// </summary>
        public static PXColor ReadPXColorRGBA(this BinaryReader reader) => new(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

        /// <summary>
        /// Position vector, then radius, 16 bytes.
        /// </summary>
        public static PXSphere ReadPXSphere(this BinaryReader reader) => new(reader.ReadVector3(), reader.ReadSingle());

        /// <summary>
        /// Min corner, then max corner, 24 bytes.
        /// </summary>
        public static PXBox ReadPXBox(this BinaryReader reader) => new(reader.ReadVector3(), reader.ReadVector3());

        /// <summary>
        /// Reads count vertices laid out as MeshResourceWriter writes them for the format.
        /// </summary>
        public static List<Base3dVertex> ReadVertexes(this BinaryReader reader, Vertex_Format format, int count)
        {
            // A count of zero gives an empty list and reads nothing; a negative count makes the
            // List constructor throw.
            var vertices = new List<Base3dVertex>(count);
            for (var i = 0; i < count; i++)
            {
                // C# evaluates constructor arguments left to right, so the read order is the
                // parameter order: PX_VERTEX_VND takes 12 + 12 + 4 = 28 bytes and PX_VERTEX_VNDSUV
                // 12 + 12 + 4 + 4 + 8 = 40. Reordering arguments here changes the layout read. An
                // unlisted format throws before any of its bytes are read, and no list is
                // returned.
                Base3dVertex vertex = format switch
                {
                    Vertex_Format.PX_VERTEX_VND => new PX_VERTEX_VND(reader.ReadVector3(), reader.ReadVector3(), reader.ReadUInt32()),
                    Vertex_Format.PX_VERTEX_VDUV => new PX_VERTEX_VDUV(reader.ReadVector3(), reader.ReadUInt32(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VDUV2 => new PX_VERTEX_VDUV2(reader.ReadVector3(), reader.ReadUInt32(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VNDUV => new PX_VERTEX_VNDUV(reader.ReadVector3(), reader.ReadVector3(), reader.ReadUInt32(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VNDUV2 => new PX_VERTEX_VNDUV2(reader.ReadVector3(), reader.ReadVector3(), reader.ReadUInt32(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VNUV => new PX_VERTEX_VNUV(reader.ReadVector3(), reader.ReadVector3(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VNUV2 => new PX_VERTEX_VNUV2(reader.ReadVector3(), reader.ReadVector3(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VUV => new PX_VERTEX_VUV(reader.ReadVector3(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VUV2 => new PX_VERTEX_VUV2(reader.ReadVector3(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                    Vertex_Format.PX_VERTEX_VNDSUV => new PX_VERTEX_VNDSUV(reader.ReadVector3(), reader.ReadVector3(), reader.ReadUInt32(), reader.ReadUInt32(), reader.ReadSingle(), reader.ReadSingle()),
                    _ => throw new NotImplementedException($"Vertex format {format} is not supported.")
                };
                vertices.Add(vertex);
            }

            return vertices;
        }

        // The readers below read a value that PXObjectBinarySerializer wrote at an absolute offset
        // (a byte count, then the data), and leave the reader where it was.

        // A string is one byte a character, as the embedded form of a short string is.
        public static PXValue ReadStringValue(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, size => new PXValue(Encoding.GetEncoding(28591).GetString(reader.ReadBytes(size)).TrimEnd('\0'), false));

        /// <summary>
        /// The size prefix is read but not used; the two floats follow it directly, as with the
        /// other fixed-size values below.
        /// </summary>
        public static PXValue ReadVector2Value(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, _ => new PXValue(new Vector2(reader.ReadSingle(), reader.ReadSingle())));

        public static PXValue ReadVector3Value(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, _ => new PXValue(reader.ReadVector3()));

        public static PXValue ReadVector4Value(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, _ => new PXValue(new Vector4(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle())));

        public static PXValue ReadQuaternionValue(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, _ => new PXValue(new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle())));

        // A date is stored as year, month and day, each an int.
        public static PXValue ReadDateValue(this BinaryReader reader, int offset) =>
            AtOffset(reader, offset, _ => new PXValue(new DateOnly(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32())));

        /// <summary>
        /// Each element becomes its own PXValue, with a 4-byte item size for the count.
        /// </summary>
        public static List<PXValue> ReadIntArrayValue(this BinaryReader reader, int offset) =>
            ReadArrayValue(reader, offset, 4, () => new PXValue(reader.ReadInt32()));

        public static List<PXValue> ReadUIntArrayValue(this BinaryReader reader, int offset) =>
            ReadArrayValue(reader, offset, 4, () => new PXValue(reader.ReadUInt32()));

        public static List<PXValue> ReadFloatArrayValue(this BinaryReader reader, int offset) =>
            ReadArrayValue(reader, offset, 4, () => new PXValue(reader.ReadSingle()));

        public static List<PXValue> ReadVector3ArrayValue(this BinaryReader reader, int offset) =>
            ReadArrayValue(reader, offset, 12, () => new PXValue(reader.ReadVector3()));

        public static List<PXValue> ReadByteArrayValue(this BinaryReader reader, int offset) =>
            ReadArrayValue(reader, offset, 1, () => new PXValue(reader.ReadByte()));

        /// <summary>
        /// The item count is size / itemSize rounded down: a prefix of 14 with 4-byte ints gives 3
        /// items and leaves 2 bytes unread, and 0 gives an empty list. ToList forces the reads
        /// inside AtOffset, before it seeks back; the lazy Select alone would read after the
        /// position was restored.
        /// </summary>
        private static List<PXValue> ReadArrayValue(BinaryReader reader, int offset, int itemSize, Func<PXValue> readItem) =>
            AtOffset(reader, offset, size => Enumerable.Range(0, size / itemSize).Select(_ => readItem()).ToList());

        private static T AtOffset<T>(BinaryReader reader, int offset, Func<int, T> read)
        {
            // Remembers the caller's position, jumps to the offset (counted from the start of the
            // stream), hands the int prefix to read, then restores the position. This lets a table
            // of offsets be walked sequentially while its values are fetched elsewhere.
            var position = reader.BaseStream.Position;
            reader.BaseStream.Position = offset;
            var result = read(reader.ReadInt32());
            reader.BaseStream.Position = position;
            return result;
        }
    }
}

namespace PXtractorLibrary.Starshine
{
    /// <summary>
    /// The .sli readers call the assert as a plain static method through a using static.
    /// </summary>
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Passes the allowed array straight through, so it returns the same value and throws the
        /// same InvalidDataException as the extension form.
        /// </summary>
        public static int ReadInt32AndAssert(BinaryReader reader, params int[] allowed) => BinaryReaderEx.BinaryReaderExtensions.ReadInt32AndAssert(reader, allowed);
    }
}
