/*
 * Reads a mesh geometry blob into a SliMesh whose SubMeshes already exist, adding each submesh's
 * vertex format, triangle indices and vertices. The blob header repeats the submesh count, which
 * must equal the existing list's count. FromMemory keeps its stream and reader in fields that
 * AssertEndOfFile then checks, so AssertEndOfFile works only after FromMemory has run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using static PXtractorLibrary.Starshine.BinaryReaderExtensions;

namespace PXtractorLibrary.Starshine
{
    public class SliMeshReader
    {
        protected Stream? dataFilestream;
        protected BinaryReader? dataFilereader;
        public SliMeshReader()
        {

        }

        public SliMesh FromFile(SliMesh resource, string filePath)
        {
            var total = File.ReadAllBytes(filePath);
            return FromMemory(resource, total);
        }

        /// <summary>
        /// Reads only the header (an int 2 followed by four zero ints) and returns the submesh
        /// count that follows, without needing a SliMesh.
        /// </summary>
        public int GetSubMeshCount(byte[] blob)
        {
            using MemoryStream memoryStream = new MemoryStream(blob);
            using BinaryReader binaryReader = new BinaryReader(memoryStream);
            ReadInt32AndAssert(binaryReader, 2); // 2
            ReadInt32AndAssert(binaryReader, 0); // 0
            ReadInt32AndAssert(binaryReader, 0); // 0
            ReadInt32AndAssert(binaryReader, 0); // 0
            ReadInt32AndAssert(binaryReader, 0); // 0
            return binaryReader.ReadInt32();
        }

        public SliMesh FromMemory(SliMesh resource, byte[] blob)
        {
            dataFilestream = new MemoryStream(blob);
            dataFilereader = new BinaryReader(dataFilestream);

            ReadInt32AndAssert(dataFilereader, 2); // 2
            ReadInt32AndAssert(dataFilereader, 0); // 0
            ReadInt32AndAssert(dataFilereader, 0); // 0
            ReadInt32AndAssert(dataFilereader, 0); // 0
            ReadInt32AndAssert(dataFilereader, 0); // 0
            var subMeshCount = dataFilereader.ReadInt32();

            // Submeshes are matched by position, so the counts must agree before any submesh is
            // filled.
            if (subMeshCount != resource.SubMeshes.Count)
                throw new Exception("Mismatching submesh count");

            for (int smCounter = 0; smCounter < subMeshCount; smCounter++)
            {
                var subMesh = resource.SubMeshes[smCounter];
                // Unknown2 is kept because it decides below whether a trailing byte block follows
                // the vertices.
                subMesh.Unknown2 = ReadInt32AndAssert(dataFilereader, [0, 1]); // Either 1 or 0
                ReadInt32AndAssert(dataFilereader, 0); // 0
                subMesh.VertexFormat = (Vertex_Format)ReadInt32AndAssert(dataFilereader, [0x102, 0x112, 0x142, 0x152, 0x202, 0x212, 0x242, 0x52, 0x252]); // Vertex Type
                dataFilereader.ReadInt32(); // Unknown3
                ReadInt32AndAssert(dataFilereader, 1); // 1

                // These counts are triangles, not indices: 4 triangles mean 12 ushorts, or 24
                // bytes, read before the vertices.
                int triangleIndexGroupCount = dataFilereader.ReadInt32();
                int vertexCount = dataFilereader.ReadInt32();

                for (var i = 0; i < triangleIndexGroupCount; i++)
                {
                    subMesh.Indices.Add(dataFilereader.ReadUInt16());
                    subMesh.Indices.Add(dataFilereader.ReadUInt16());
                    subMesh.Indices.Add(dataFilereader.ReadUInt16());
                }
                subMesh.Vertices = dataFilereader.ReadVertexes(subMesh.VertexFormat, vertexCount);
                var unknownBytes = new List<byte>();

                // When Unknown2 is 1, one byte per triangle follows the vertices. Reading these
                // bytes puts the stream at the start of the next submesh, so 4 triangles skip 4
                // bytes.
                if (subMesh.Unknown2 == 1)
                {
                    for (var i = 0; i < triangleIndexGroupCount; i ++)
                    {
                        unknownBytes.Add(dataFilereader.ReadByte());
                    }
                    
                }
            }

            // Leftover bytes are only reported on the console. The result is not checked, and the
            // mesh is returned either way.
            AssertEndOfFile();
            return resource;
        }

        /// <summary>
        /// Returns true when the reader is exactly at the end of the stream, and otherwise prints
        /// how many bytes remain. Throws if FromMemory has not yet set dataFilereader.
        /// </summary>
        protected bool AssertEndOfFile()
        {
            ArgumentNullException.ThrowIfNull(dataFilereader, nameof(dataFilereader));
            if (dataFilereader.BaseStream.Position != dataFilereader.BaseStream.Length)
            {
                Console.WriteLine($"Expected end of file, but {dataFilereader.BaseStream.Length - dataFilereader.BaseStream.Position} remains");
                return false;
            }
            return true;
        }
    }
}
