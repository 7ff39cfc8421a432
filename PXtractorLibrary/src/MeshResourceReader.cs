/*
 * Parses a mesh resource from a byte array. First the shared header is read through the base
 * class, then the mesh-wide bounding sphere and box. Then, for each submesh, it reads the name,
 * flags, material and lightmap names, bounds, vertex format, 16-bit indices and vertices. Several
 * fields exist only in some file versions, many values are checked against fixed lists of allowed
 * values, and MeshResourceWriter writes the same layout back.
 */
namespace PXtractorLibrary;

public class MeshResourceReader : BaseResourceReader<MeshResource>
{
    public override int[] SupportedFileVersions => new int[] { 3, 4, 8, 9, 11, 12, 13, 10, 17, 19, 20, 21, 22, 23, 24, 25, 26 };

    /// <summary>
    /// The stream and reader are stored in instance fields, so each call replaces the previous
    /// ones. Returns null when the header fails the check at the given compatibility level.
    /// </summary>
    public override MeshResource? FromMemory(byte[] blob, CompatibilityCheckLevel compatibility = CompatibilityCheckLevel.Strict)
    {
        dataFilestream = new MemoryStream(blob);
        dataFilereader = new BinaryReader(dataFilestream);

        var result = new MeshResource();
        if (!ReadResourceHeader(result, compatibility))
        {
            return null;
        }

        /*MeshResource data*/
        result.HeaderUnknown1 = dataFilereader.ReadInt32();
        result.Sphere.Position = dataFilereader.ReadVector3();
        result.Sphere.Radius = dataFilereader.ReadSingleAndAssert();
        result.Box.Min = dataFilereader.ReadVector3();
        result.Box.Max = dataFilereader.ReadVector3();
        // Only files of version 11 or lower have this float. For later files UnknownFloat stays
        // unset, and the writer uses that to skip it.
        if (result.FileVersion <= 11)
        {
            result.UnknownFloat = dataFilereader.ReadSingleAndAssert();
        }

        /*/MeshResource data*/

        var subMeshCount = dataFilereader.ReadInt32();

        for (var i = 0; i < subMeshCount; ++i)
        {
            var subMesh = new SubMeshResource();
            // Every submesh record starts with the constant 15, and the writer emits the same
            // value.
            dataFilereader.ReadInt32AndAssert(15);
            subMesh.Name = dataFilereader.ReadPXString();
            // Flags are present only from version 7 on. The supported versions 3 and 4 therefore
            // have no Flags.
            if (result.FileVersion >= 7)
            {
                subMesh.Flags = dataFilereader.ReadInt32AndAssert(0x0, 0x1, 0x2, 0x3, 0x1000000, 0x2000000, 0x3000000);
            }

            subMesh.UnknownValue2 = dataFilereader.ReadInt32AndAssert(0, 1, 4, 5, 0x11, 0x19, 0x1C, 0x1D, 0x27, 0x28, 0x39);
            subMesh.MaterialName = dataFilereader.ReadPXString();

            subMesh.LightmapName = dataFilereader.ReadPXString();

            subMesh.Sphere.Position = dataFilereader.ReadVector3();
            subMesh.Sphere.Radius = dataFilereader.ReadSingleAndAssert();

            subMesh.Box.Min = dataFilereader.ReadVector3();
            subMesh.Box.Max = dataFilereader.ReadVector3();

            subMesh.SortModifier = dataFilereader.ReadSingleAndAssert();

            // Files above version 4 hold a constant 4 at this point.
            if (result.FileVersion > 4)
            {
                dataFilereader.ReadInt32AndAssert(4);
            }

            subMesh.VertexFormat = (Vertex_Format)dataFilereader.ReadInt32AndAssert(258, 274, 322, 338, 514, 530, 578, 82, 594);

            // The writer stores the vertex count in this slot, and ReadVertexes receives it
            // together with the format.
            var vertexSize = dataFilereader.ReadInt32();
            // Each index is 16 bits, so one submesh can address at most 65536 vertices.
            var indexesCount = dataFilereader.ReadInt32(); // count as a ushort

            for (var a = 0; a < indexesCount; a++)
            {
                subMesh.Indices.Add(dataFilereader.ReadUInt16());
            }

            // Let's handle vertex data parsing here.
            subMesh.Vertices = dataFilereader.ReadVertexes(subMesh.VertexFormat, vertexSize);
            result.SubMeshes.Add(subMesh);
        }

        // Called only after the last submesh, once every expected field has been read.
        dataFilereader.AssertEndOFile();
        return result;
    }
}
