/*
 * Checks the library's readers, writers and converters by calling them directly on values built in
 * memory. Each round-trip test writes a value, reads the bytes back and compares the fields. The
 * .sli tests draw their index and mesh bytes from Samples. The file test repeats several round
 * trips through a temporary folder.
 */
using System.Numerics;
using Assimp;
using PXtractorLibrary;
using PXtractorLibrary.Serializable;
using PXtractorLibrary.Starshine;
using Xunit;
using static PXtractor.Tests.Samples;

namespace PXtractor.Tests;

public class LibraryCallTests
{
    private static PXColor Color(float v) => new(v, v / 2, v / 4, 1);

    [Fact]
    public void Sli_index_round_trips_every_resource_type()
    {
        var index = new SliIndex();
        // One item of each of the ten resource kinds, so the reader has to rebuild every subclass
        // and keep the order in which the items were added.
        index.Items.Add(new SliMesh { Index = 1, UnknownHeaderValue = 2, Name = "m", Filename = "m.msh", SourceName = @"C:\m.max",
            SubMeshes = { new SliSubMesh { SomethingMaterialRelated = "x", MaterialName = "mat", Sphere = new PXSphere(Vector3.One, 2), Box = new PXBox(Vector3.Zero, Vector3.One), Unknown1 = 256, LightMap = "lm" } } });
        index.Items.Add(new SliSound { Name = "s", Filename = "s.snd", SourceName = "s.wav", Unknown1 = 131072, Duration = 1.5f, Unknown2 = 0.25f });
        index.Items.Add(new SliTexture { Name = "t", Filename = "t.tex", SourceName = "t.tga", TextureWidth = 64, TextureHeight = 32, TextureBitDepth = 24, Unknown1 = 513 });
        index.Items.Add(new SliMaterial { Name = "mat", Filename = "mat.mat", SourceName = "mat.mtl", MaterialFlags = 212, DiffuseColor = Color(0.2f), AmbientColor = Color(0.4f), SpecularColor = Color(0.6f), EmissiveColor = Color(0.8f), Power = 5, Unknown1 = 4, Unknown2 = 65537, Unknown3 = 1, TextureCount = 2, TextureResourceNames = { "t", "u" } });
        index.Items.Add(new SliMaterial { Name = "plain", Filename = "p.mat", SourceName = "p.mtl", MaterialFlags = 137, Unknown2 = 8388608 });
        index.Items.Add(new SliAnimation { Name = "a", Filename = "a.ani", SourceName = "a.max", Unknown1 = 9 });
        index.Items.Add(new SliFont { Name = "f", Filename = "f.fnt", SourceName = "f.ttf", TextureName = "t" });
        index.Items.Add(new SliSkin { Name = "k", Filename = "k.skn", SourceName = "k.max", MeshName = "m" });
        index.Items.Add(new SliMorph { Name = "o", Filename = "o.mph", SourceName = "o.max", MeshName = "m", MorphMeshes = { "m1", "m2" } });
        index.Items.Add(new SliCollision { Name = "c", Filename = "c.col", SourceName = "c.max" });

        var read = SliIndexReader.FromMemory(SliIndexWriter.ToMemory(index));

        Assert.Equal(index.Items.Select(i => (i.ResourceType, i.Name, i.Filename, i.SourceName)), read.Items.Select(i => (i.ResourceType, i.Name, i.Filename, i.SourceName)));
        var subMesh = ((SliMesh)read.Items[0]).SubMeshes.Single();
        Assert.Equal(("x", "mat", 2f, Vector3.One, 256, "lm"), (subMesh.SomethingMaterialRelated, subMesh.MaterialName, subMesh.Sphere.Radius, subMesh.Box.Max, subMesh.Unknown1, subMesh.LightMap));
        Assert.Equal((131072, 1.5f, 0.25f), ((SliSound)read.Items[1]) is var s ? (s.Unknown1, s.Duration, s.Unknown2) : default);
        // Each field is cast to int so the tuple compares equal to the int literals whatever
        // numeric types the texture fields have.
        Assert.Equal((64, 32, 24, 513), ((SliTexture)read.Items[2]) is var t ? ((int)t.TextureWidth, (int)t.TextureHeight, (int)t.TextureBitDepth, (int)t.Unknown1) : default);
        var material = (SliMaterial)read.Items[3];
        Assert.Equal((0.3f, 0.8f, 5f, 4, 65537, 1), (material.SpecularColor.G, material.EmissiveColor.R, material.Power, material.Unknown1, material.Unknown2, material.Unknown3));
        Assert.Equal(new[] { "t", "u" }, material.TextureResourceNames);
        Assert.Null(((SliMaterial)read.Items[4]).DiffuseColor);
        Assert.Equal(9u, ((SliAnimation)read.Items[5]).Unknown1);
        Assert.Equal("t", ((SliFont)read.Items[6]).TextureName);
        Assert.Equal("m", ((SliSkin)read.Items[7]).MeshName);
        Assert.Equal(new[] { "m1", "m2" }, ((SliMorph)read.Items[8]).MorphMeshes);
    }

    [Fact]
    public void Sli_mesh_is_filled_from_its_file_and_exports_to_fbx()
    {
        // The sample index's first item is the "horse" mesh with exactly one submesh, which
        // matches the single submesh in SliMeshFile.
        var mesh = (SliMesh)SliIndexReader.FromMemory(Sli().Index).Items[0];
        var secondFormat = Bytes(w =>
        {
            foreach (var v in new[] { 2, 0, 0, 0, 0, 1, 1, 0, (int)Vertex_Format.PX_VERTEX_VUV, 0, 1, 1, 3 })
                w.Write(v);
            foreach (ushort i in new ushort[] { 2, 1, 0 })
                w.Write(i);
            for (var v = 0; v < 3; v++)
                foreach (var f in new float[] { v, 1, v, 0.5f, 0.5f })
                    w.Write(f);
            w.Write((byte)7); // one byte a triangle when Unknown2 is 1
        });

        new SliMeshReader().FromMemory(mesh, SliMeshFile());
        var vuv = new SliMeshReader().FromMemory(new SliMesh { SubMeshes = { new SliSubMesh() } }, secondFormat);

        var subMesh = mesh.SubMeshes.Single();
        Assert.Equal(new ushort[] { 0, 1, 2 }, subMesh.Indices);
        // SliMeshFile writes vertex v at (v, v % 2, 0), so vertex 2 is at (2, 0, 0).
        Assert.Equal(new Vector3(2, 0, 0), ((PX_VERTEX_VNUV)subMesh.Vertices[2]).v);
        Assert.Equal(new Vector3(1, 1, 1), ((PX_VERTEX_VUV)vuv.SubMeshes[0].Vertices[1]).v);
        // The mesh has no submeshes but the file holds one, so reading must throw exactly
        // Exception, not a subtype.
        Assert.Throws<Exception>(() => new SliMeshReader().FromMemory(new SliMesh(), SliMeshFile()));
        var material = new SliMaterial { Name = "mat", TextureResourceNames = { "coat" } };
        Assert.NotEmpty(new AssimpContext().ExportToBlob(SliMeshConverter.ToAssimpScene(mesh, material, "tex/"), "fbx").Data);
        // A material with no texture names must produce a scene material without a diffuse
        // texture.
        Assert.False(SliMeshConverter.ToAssimpScene(mesh, new SliMaterial { Name = "bare" }, "tex/").Materials[0].HasTextureDiffuse);
    }

    [Fact]
    public void Object_binary_round_trips_embedded_content_and_array_fields()
    {
        var root = new PXObject(0, -1, null, 0);
        // One value of each scalar, vector and quaternion kind, plus a short and a longer
        // non-Unicode string. They are stored as fields 1 to 12.
        var values = new PXValue[]
        {
            new(-5), new(7u), new(2.5f), new(true), new((ushort)300), new((byte)9), new("abc", false),
            new("a longer string", false), new(new Vector2(1, 2)), new(new Vector3(1, 2, 3)), new(new Vector4(1, 2, 3, 4)), new(new Quaternion(0, 0, 0, 1))
        };
        for (var i = 0; i < values.Length; i++)
            root.AddField(new PXObjectField((uint)(i + 1), values[i]));
        var arrays = new List<PXValue>[]
        {
            new() { new(1), new(-2) }, new() { new(3u) }, new() { new(0.5f), new(1.5f) }, new() { new(Vector3.UnitY) }, new() { new((byte)1), new((byte)2), new((byte)3) }
        };
        // The array fields take ids 100 to 104, so they cannot clash with the scalar ids 1 to 12.
        for (var i = 0; i < arrays.Length; i++)
            root.AddField(new PXObjectField((uint)(100 + i), arrays[i]));
        var child = new PXObject(values.Length + arrays.Length + 1, 0, root, 0xC0FFEE);
        child.AddField(new PXObjectField(1, new PXValue(42)));
        root.AddChildObject(child);

        var read = new PXObjectBinaryDeserializer().FromByteArray(new PXObjectBinarySerializer().ToByteArray(root))!;

        // Values are compared through ToString, field by field by id, so a changed type or value
        // shows up as a different string.
        Assert.Equal(values.Select(v => v.ToString()), Enumerable.Range(1, values.Length).Select(i => read.GetFieldById((uint)i)!.ToString()));
        Assert.Equal(arrays.Select(a => string.Join(",", a)), Enumerable.Range(100, arrays.Length).Select(i => string.Join(",", read.Fields[(uint)i].Values)));
        Assert.Equal(42, read.GetChildById(0xC0FFEE)!.GetFieldById(1)!.IntValue);
        // With the Unicode flag set, non-ASCII text has to come back the same from both ToString
        // and ValueAsObject.
        var unicode = new PXValue("Grüße", true);
        Assert.Equal(new object[] { "Grüße", "Grüße" }, new[] { unicode.ToString(), unicode.ValueAsObject() });
    }

    /// <summary>
    /// Each property carries its field id and value type for GenericSerializer. Owner and Horses
    /// are marked PX_VALUE_UNKNOWN and hold Horse objects: they are the child and the child list
    /// named in the test.
    /// </summary>
    public class Stable
    {
        [PropertyId(Id = 1, ValueType = PX_VALUE_TYPE.PX_VALUE_STRING)] public string Name { get; set; } = "";
        [PropertyId(Id = 2, ValueType = PX_VALUE_TYPE.PX_VALUE_INT)] public int Stalls { get; set; }
        [PropertyId(Id = 3, ValueType = PX_VALUE_TYPE.PX_VALUE_VECTOR3)] public Vector3 Position { get; set; }
        [PropertyId(Id = 4, ValueType = PX_VALUE_TYPE.PX_VALUE_UNKNOWN)] public Horse? Owner { get; set; }
        [PropertyId(Id = 0, ValueType = PX_VALUE_TYPE.PX_VALUE_UNKNOWN)] public List<Horse> Horses { get; set; } = new();
    }

    public class Horse
    {
        [PropertyId(Id = 1, ValueType = PX_VALUE_TYPE.PX_VALUE_STRING)] public string Name { get; set; } = "";
        [PropertyId(Id = 2, ValueType = PX_VALUE_TYPE.PX_VALUE_BOOL)] public bool Saddled { get; set; }
    }

    [Fact]
    public void Generic_serializer_round_trips_properties_a_child_and_a_child_list()
    {
        var stable = new Stable { Name = "North", Stalls = 4, Position = new Vector3(1, 0, 2), Owner = new Horse { Name = "Boss" },
            Horses = { new Horse { Name = "Star", Saddled = true }, new Horse { Name = "Moon" } } };

        var read = new GenericDeserializer().Deserialize<Stable>(new GenericSerializer().Serialize(stable));

        Assert.Equal(("North", 4, new Vector3(1, 0, 2), "Boss"), (read.Name, read.Stalls, read.Position, read.Owner!.Name));
        // Moon's Saddled is never set, so the round trip has to give back false for it.
        Assert.Equal(new[] { ("Star", true), ("Moon", false) }, read.Horses.Select(h => (h.Name, h.Saddled)));
    }

    [Fact]
    public void File_calls_write_and_read_back()
    {
        var folder = Runs.NewFolder();
        var text = new TextResource { CodePage = 1252, Translations = { new Translation("id", "text") } };
        new TextResourceWriter().ToFile(text, Path.Combine(folder, "en.text"));
        // The sample index is read and then written out, so the file on disk comes from
        // SliIndexWriter.ToFile.
        SliIndexWriter.ToFile(SliIndexReader.FromMemory(Sli().Index), Path.Combine(folder, "Library.sli"));
        File.WriteAllBytes(Path.Combine(folder, "horse.msh"), SliMeshFile());
        var root = new PXObject(0, -1, null, 0);
        root.AddField(new PXObjectField(1, new PXValue(3)));
        new PXObjectBinarySerializer().ToFile(root, Path.Combine(folder, "object.bin"));

        Assert.Equal("text", new TextResourceReader().FromFile(Path.Combine(folder, "en.text")).Translations.Single().TextTranslation);
        var mesh = (SliMesh)SliIndexReader.FromFile(Path.Combine(folder, "Library.sli")).Items[0];
        // SliMeshFile holds one triangle, so the submesh read from disk must have three vertices.
        Assert.Equal(3, new SliMeshReader().FromFile(mesh, Path.Combine(folder, "horse.msh")).SubMeshes[0].Vertices.Count);
        Assert.Equal(3, new PXObjectBinaryDeserializer().FromFile(Path.Combine(folder, "object.bin"))!.GetFieldById(1)!.IntValue);
    }
}
