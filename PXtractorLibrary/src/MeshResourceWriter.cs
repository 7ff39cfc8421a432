/*
 * Writes a MeshResource back to bytes in the same layout that MeshResourceReader parses, field by
 * field in the same order. It writes the header and mesh bounds, then the optional float, then
 * each submesh. Each submesh gets the constant 15, the name, flags, the material and lightmap
 * names, bounds, sort modifier, the version-dependent 4, the format, the vertex and index counts,
 * the indices and finally the vertices. WriteVertex writes each vertex's fields in the order its
 * format defines.
 */
namespace PXtractorLibrary;

public class MeshResourceWriter : BaseResourceWriter<MeshResource>
{
    /// <summary>
    /// Same version list as the reader.
    /// </summary>
    public override int[] SupportedFileVersions => new int[] { 3, 4, 8, 9, 11, 12, 13, 10, 17, 19, 20, 21, 22, 23, 24, 25, 26 };

    public override byte[] ToMemory(MeshResource resource)
    {
        ArgumentNullException.ThrowIfNull(resource);

        // ToArray copies the bytes before the using declarations dispose the writer and stream at
        // the end of the method.
        using var ms = new MemoryStream();
        using var bw = new BinaryWriter(ms);

        WriteResourceHeader(bw, resource);

        bw.Write(resource.HeaderUnknown1);
        bw.Write(resource.Sphere.Position);
        bw.Write(resource.Sphere.Radius);
        bw.Write(resource.Box.Min);
        bw.Write(resource.Box.Max);
        // The float is written only when set, which matches the reader's version 11-or-lower read.
        // A resource read from a later version leaves it null, so nothing is written.
        if (resource.UnknownFloat != null)
        {
            bw.Write(resource.UnknownFloat.Value);
        }
        bw.Write(resource.SubMeshes.Count);
        foreach (var subMesh in resource.SubMeshes)
        {
            bw.Write(15);
            bw.WritePXString(subMesh.Name, false);

            // For version 7 and up, Flags must be set: a null Flags makes .Value throw
            // InvalidOperationException.
            if (resource.FileVersion >= 7)
            {
                bw.Write(subMesh.Flags!.Value);
            }
            bw.Write(subMesh.UnknownValue2);
            bw.WritePXString(subMesh.MaterialName, false);
            bw.WritePXString(subMesh.LightmapName, false);

            bw.Write(subMesh.Sphere.Position);
            bw.Write(subMesh.Sphere.Radius);
            bw.Write(subMesh.Box.Min);
            bw.Write(subMesh.Box.Max);
            bw.Write(subMesh.SortModifier);

            // Versions up to 4 are missing this value.
            if (resource.FileVersion > 4)
            {
                // The same constant the reader checks for versions above 4.
                bw.Write(4);
            }

            // The format is written as its int value, which the reader checks against its list of
            // allowed format codes.
            bw.Write((int)subMesh.VertexFormat);
            // The vertex count comes before the index count, the order the reader expects.
            bw.Write(subMesh.Vertices.Count);
            bw.Write(subMesh.Indices.Count);
            foreach (var index in subMesh.Indices)
            {
                // Each index is written with the Write overload for the list's element type, and
                // the reader reads each one as 16 bits.
                bw.Write(index);
            }

            // All vertices follow all indices, matching the read order.
            foreach (var vertex in subMesh.Vertices)
            {
                WriteVertex(bw, subMesh.VertexFormat, vertex);
            }
        }

        return ms.ToArray();
    }

    /// <summary>
    /// Casts to the struct type of the format, so a vertex of another runtime type throws
    /// InvalidCastException, and an unlisted format throws NotImplementedException. The fields of
    /// each case are the on-disk order: for example VNDUV writes position, normal, d, tu and tv.
    /// </summary>
    private void WriteVertex(BinaryWriter binaryWriter, Vertex_Format vertexFormat, Base3dVertex vertex)
    {
        switch (vertexFormat)
        {
            case Vertex_Format.PX_VERTEX_VND:
                binaryWriter.Write(((PX_VERTEX_VND)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VND)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VND)vertex).d);
                break;

            case Vertex_Format.PX_VERTEX_VDUV:
                binaryWriter.Write(((PX_VERTEX_VDUV)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VDUV)vertex).d);
                binaryWriter.Write(((PX_VERTEX_VDUV)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VDUV)vertex).tv);
                break;

            case Vertex_Format.PX_VERTEX_VDUV2:
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).d);
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).tv);
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).tu2);
                binaryWriter.Write(((PX_VERTEX_VDUV2)vertex).tv2);
                break;

            case Vertex_Format.PX_VERTEX_VNDUV:
                binaryWriter.Write(((PX_VERTEX_VNDUV)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VNDUV)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VNDUV)vertex).d);
                binaryWriter.Write(((PX_VERTEX_VNDUV)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VNDUV)vertex).tv);
                break;

            case Vertex_Format.PX_VERTEX_VNDUV2:
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).d);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).tv);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).tu2);
                binaryWriter.Write(((PX_VERTEX_VNDUV2)vertex).tv2);
                break;

            case Vertex_Format.PX_VERTEX_VNUV:
                binaryWriter.Write(((PX_VERTEX_VNUV)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VNUV)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VNUV)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VNUV)vertex).tv);
                break;

            case Vertex_Format.PX_VERTEX_VNUV2:
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).tv);
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).tu2);
                binaryWriter.Write(((PX_VERTEX_VNUV2)vertex).tv2);
                break;

            case Vertex_Format.PX_VERTEX_VUV:
                binaryWriter.Write(((PX_VERTEX_VUV)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VUV)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VUV)vertex).tv);
                break;

            case Vertex_Format.PX_VERTEX_VUV2:
                binaryWriter.Write(((PX_VERTEX_VUV2)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VUV2)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VUV2)vertex).tv);
                binaryWriter.Write(((PX_VERTEX_VUV2)vertex).tu2);
                binaryWriter.Write(((PX_VERTEX_VUV2)vertex).tv2);
                break;

            // This format writes s between d and the UV pair.
            case Vertex_Format.PX_VERTEX_VNDSUV:
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).v);
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).n);
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).d);
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).s);
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).tu);
                binaryWriter.Write(((PX_VERTEX_VNDSUV)vertex).tv);
                break;

            default:
                throw new NotImplementedException();
        }
    }
}
