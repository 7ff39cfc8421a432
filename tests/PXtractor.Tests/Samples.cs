/*
 * Builds the resources and the raw bytes the tests read: meshes, textures, material files, cold
 * storage archives, an .sli index and its mesh file. Everything is written with a little-endian
 * BinaryWriter through Bytes. Strings go through PXString, so every name has a 4-byte UTF-8
 * byte-count prefix.
 */
using System.Numerics;
using System.Text;
using PXtractorLibrary;
using PXtractorLibrary.Starshine;

namespace PXtractor.Tests;

/// <summary>
/// Builds the resources and archives the tests read, in the layouts the library reads.
/// </summary>
internal static class Samples
{
    /// <summary>
    /// Submeshes alternate by index: even ones use VNUV, odd ones VDUV2 with the colour 0xFF00FF00.
    /// Mesh("rock", 11, "a", "b") gives one of each.
    /// </summary>
    public static MeshResource Mesh(string name, int version, params string[] materialNames) => new()
    {
        ResourceName = name,
        FileVersion = version,
        HeaderUnknown1 = 7,
        Sphere = new PXSphere(new Vector3(1, 2, 3), 4),
        Box = new PXBox(Vector3.Zero, Vector3.One),
        UnknownFloat = version <= 11 ? 0.5f : null,
        SubMeshes = materialNames.Select((material, i) => new SubMeshResource
        {
            Name = $"{name}-{i}",
            Flags = 1,
            UnknownValue2 = 4,
            MaterialName = material,
            LightmapName = "light",
            SortModifier = 1.5f,
            VertexFormat = i % 2 == 0 ? Vertex_Format.PX_VERTEX_VNUV : Vertex_Format.PX_VERTEX_VDUV2,
            Indices = new List<ushort> { 0, 1, 2 },
            Vertices = Enumerable.Range(0, 3).Select(v => i % 2 == 0
                ? (Base3dVertex)new PX_VERTEX_VNUV(new Vector3(v, 0, 1), Vector3.UnitZ, v, 1)
                : new PX_VERTEX_VDUV2(new Vector3(0, v, 1), 0xFF00FF00, v, 0, 1, v)).ToList()
        }).ToList()
    };

    /// <summary>
    /// Version 12 leaves HeaderUnknown1 null, only versions above 13 get a map type, and
    /// TextureSize always equals the data length.
    /// </summary>
    public static TextureResource Texture(string name, byte[] data, int version = 20, PX_TEXTURE_QUALITY_PRIORITY quality = PX_TEXTURE_QUALITY_PRIORITY.NORMAL) => new()
    {
        ResourceName = name,
        FileVersion = version,
        HeaderUnknown1 = version == 12 ? null : 1,
        TextureWidth = 8,
        TextureHeight = 8,
        Pixelformat = PX_PIXELFORMAT.DXT1,
        TextureMapType = version > 13 ? PX_TEXTURE_MAP_TYPE.PX_TEXTURE_MAP_TYPE_DIFFUSE : null,
        WrapX = PX_TEXTURE_ADDRESS.PX_TEXTURE_ADDRESS_WRAP,
        WrapY = PX_TEXTURE_ADDRESS.PX_TEXTURE_ADDRESS_WRAP,
        WrapZ = PX_TEXTURE_ADDRESS.PX_TEXTURE_ADDRESS_CLAMP,
        Filter = PX_FILTER.PX_FILTER_LINEAR,
        Type = 1,
        MipMapCount = 1,
        QualityPriority = quality,
        FileFormat = PX_TEXTURE_FILE_FORMAT.PX_TFF_DDS_MIPMAPS,
        TextureSize = data.Length,
        TextureData = data
    };

    public static readonly byte[] Dds = Encoding.ASCII.GetBytes("DDS dds-body");
    public static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2 };
    public static byte[] Crn => File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "8x8.crn"));

    /// <summary>
    /// A .pmt: header, flags 136 (with colours) or 137 (without), three constants, texture names.
    /// </summary>
    public static byte[] Material(string name, bool withColors, params string[] textureNames) => Bytes(w =>
    {
        w.Write((uint)PXClassID.MATERIAL_RESOURCE);
        w.Write(20);
        PXString(w, name);
        // 136 is followed by colour data and 137 by none, matching the branch below.
        w.Write(withColors ? 136 : 137);
        if (withColors)
        {
            // Each colour is written as (c, c, c, 1), so the third colour reads back with R = 0.3.
            foreach (var c in new[] { 0.1f, 0.2f, 0.3f, 0.4f })
            {
                w.Write(c); w.Write(c); w.Write(c); w.Write(1f);
            }
            w.Write(8f);
        }
        w.Write(1); w.Write(65537); w.Write(2);
        w.Write(textureNames.Length);
        foreach (var t in textureNames)
            PXString(w, t);
    });

    /// <summary>
    /// Runs the writer callback synchronously and returns everything it wrote.
    /// </summary>
    public static byte[] Bytes(Action<BinaryWriter> write)
    {
        using var ms = new MemoryStream();
        using var w = new BinaryWriter(ms);
        write(w);
        return ms.ToArray();
    }

    public static void PXString(BinaryWriter w, string s)
    {
        // The prefix is the UTF-8 byte count, not the character count: "ü" writes 2. The bytes are
        // then written raw, because BinaryWriter.Write(string) would add its own 7-bit length
        // prefix.
        w.Write(Encoding.UTF8.GetByteCount(s));
        w.Write(Encoding.UTF8.GetBytes(s));
    }

    public static void WriteCsaV1(string path, params (string Name, byte[] Data)[] entries)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, Bytes(w =>
        {
            // The layout is the entry count, then for each entry its name, length and data, stored
            // inline.
            w.Write(entries.Length);
            foreach (var (name, data) in entries)
            {
                PXString(w, name); w.Write(data.Length); w.Write(data);
            }
        }));
    }

    public static void WriteCsaV3(string headerPath, params (string Name, byte[] Data)[] entries)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(headerPath)!);
        // A running offset into the .csa data file, captured by the callback. Entries of 1 and 2
        // bytes get the offsets 0 and 1.
        long offset = 0;
        File.WriteAllBytes(headerPath, Bytes(w =>
        {
            w.Write(3); w.Write(entries.Length);
            foreach (var (name, data) in entries)
            {
                // The offset is written as 8 bytes (long) and the length as 4 bytes.
                PXString(w, name); w.Write(offset); w.Write(data.Length);
                offset += data.Length;
            }
        }));
        // The data file shares the header's path with the extension "csa", and holds the entry
        // data concatenated in entry order.
        File.WriteAllBytes(Path.ChangeExtension(headerPath, "csa"), entries.SelectMany(e => e.Data).ToArray());
    }

    /// <summary>
    /// An .sli index with a mesh (one submesh using material "mat"), its material, a texture and a
    /// sound, and the files it names: (index bytes, files).
    /// </summary>
    public static (byte[] Index, (string Name, byte[] Data)[] Files) Sli()
    {
        var index = new SliIndex();
        // The source names carry drive letters and folders, which BySourceStructure turns into
        // output folders.
        index.Items.Add(new SliMesh
        {
            Name = "horse", Filename = "horse.msh", SourceName = @"C:\art\models\horse.max",
            SubMeshes = { new SliSubMesh { SomethingMaterialRelated = "", MaterialName = "mat", LightMap = "", Sphere = new PXSphere(), Box = new PXBox() } }
        });
        index.Items.Add(new SliTexture { Name = "coat", Filename = "coat.tex", SourceName = @"D:\art\textures\coat.tga", Unknown1 = 256 });
        index.Items.Add(new SliMaterial { Name = "mat", Filename = "mat.mat", SourceName = @"C:\art\mat.mtl", MaterialFlags = 137, TextureCount = 1, TextureResourceNames = { "coat" } });
        index.Items.Add(new SliSound { Name = "neigh", Filename = "neigh.snd", SourceName = @"C:\art\sounds\neigh.wav", Unknown1 = 1 });
        // The contents of mat.mat and neigh.snd are never parsed, so single bytes are enough for
        // them.
        var files = new[]
        {
            ("horse.msh", SliMeshFile()),
            ("coat.tex", Encoding.ASCII.GetBytes("tga-bytes")),
            ("mat.mat", new byte[] { 1 }),
            ("neigh.snd", new byte[] { 2 })
        };
        return (SliIndexWriter.ToMemory(index), files);
    }

    /// <summary>
    /// An .sli mesh file with one submesh: a triangle of PX_VERTEX_VNUV vertices.
    /// </summary>
    public static byte[] SliMeshFile() => Bytes(w =>
    {
        foreach (var v in new[] { 2, 0, 0, 0, 0, 1 })
            w.Write(v);
        // The vertex format is VNUV, the word that secondFormat changes.
        w.Write(0); w.Write(0); w.Write((int)Vertex_Format.PX_VERTEX_VNUV); w.Write(9); w.Write(1);
        w.Write(1); w.Write(3);
        foreach (ushort i in new ushort[] { 0, 1, 2 })
            w.Write(i);
        for (var v = 0; v < 3; v++)
        {
            // Eight floats per vertex: position (v, v % 2, 0), then 0, 0, 1, then v and 1.
            foreach (var f in new float[] { v, v % 2, 0, 0, 0, 1, v, 1 })
                w.Write(f);
        }
    });
}
