/*
 * Checks the resource readers and writers for each format against bytes built by Samples or by the
 * writers themselves. Most tests write, read, then compare fields or require byte-identical
 * output. Others cover the compatibility levels, refusal of malformed input, file-extension
 * detection, FBX export through Assimp and reading cold storage archives.
 */
using Assimp;
using PXtractorLibrary;
using Xunit;
using static PXtractor.Tests.Samples;

namespace PXtractor.Tests;

public class LibraryFormatTests
{
    [Theory]
    [InlineData(11)]
    [InlineData(12)]
    public void Mesh_round_trips_to_the_same_bytes(int version)
    {
        var bytes = new MeshResourceWriter().ToMemory(Mesh("rock", version, "a", "b"));

        var mesh = new MeshResourceReader().FromMemory(bytes)!;

        Assert.Equal("rock", mesh.ResourceName);
        // Samples sets UnknownFloat only for versions up to 11, so version 11 reads back 0.5 and
        // version 12 reads back null.
        Assert.Equal(version <= 11 ? 0.5f : null, mesh.UnknownFloat);
        Assert.Equal(new[] { Vertex_Format.PX_VERTEX_VNUV, Vertex_Format.PX_VERTEX_VDUV2 }, mesh.SubMeshes.Select(s => s.VertexFormat).ToArray());
        Assert.Equal(0xFF00FF00u, ((PX_VERTEX_VDUV2)mesh.SubMeshes[1].Vertices[0]).d);
        // Writing the parsed mesh again must reproduce the original bytes exactly, so nothing may
        // be dropped or reordered on read.
        Assert.Equal(bytes, new MeshResourceWriter().ToMemory(mesh));
    }

    [Theory]
    [InlineData(12)]
    [InlineData(20)]
    public void Texture_round_trips_to_the_same_bytes(int version)
    {
        // Version 12 leaves HeaderUnknown1 null and versions above 13 set a map type, so the two
        // cases exercise different optional header fields.
        var bytes = new TextureResourceWriter().ToMemory(Texture("wood", Dds, version));

        var texture = new TextureResourceReader().FromMemory(bytes)!;

        Assert.Equal(Dds, texture.TextureData);
        Assert.Equal(bytes, new TextureResourceWriter().ToMemory(texture));
    }

    [Fact]
    public void Texture_extension_comes_from_the_data()
    {
        // The extension is detected from the leading bytes of each sample; bytes that match no
        // known format give an empty string.
        Assert.Equal(new[] { "dds", "crn", "jpg", "" },
            new[] { Dds, Crn, Jpeg, new byte[] { 1, 2, 3 } }.Select(d => Texture("t", d).BitmapFileExtension));
    }

    [Fact]
    public void Material_is_read_with_name_colours_and_textures()
    {
        var material = new MaterialResourceReader().FromMemory(Material("fur", true, "coat", "mask"))!;
        var plain = new MaterialResourceReader().FromMemory(Material("glass", false))!;

        Assert.Equal("fur", material.ResourceName);
        // Samples writes four colours with r = g = b = c for c = 0.1, 0.2, 0.3, 0.4. Specular is
        // the third (0.3) and emissive the fourth (0.4).
        Assert.Equal(0.3f, material.SpecularColor!.R);
        Assert.Equal(0.4f, material.EmissiveColor!.G);
        Assert.Equal(new[] { "coat", "mask" }, material.TextureResourceNames);
        // Flags 137 write no colours, so DiffuseColor is null and the texture list is empty.
        Assert.Null(plain.DiffuseColor);
        Assert.Empty(plain.TextureResourceNames);
    }

    [Fact]
    public void Shader_round_trips()
    {
        var shader = new ShaderResource { ResourceName = "sky", FileVersion = 22, VertexShader = "vs main", FragmentShader = "fs main" };

        var read = new ShaderResourceReader().FromMemory(new ShaderResourceWriter().ToMemory(shader))!;

        Assert.Equal(("sky", 22, "vs main", "fs main"), (read.ResourceName, read.FileVersion, read.VertexShader, read.FragmentShader));
    }

    [Fact]
    public void Text_resource_round_trips_and_converts_to_json()
    {
        var text = new TextResource { CodePage = 1252 };
        text.Translations.Add(new Translation("greeting", "Hello"));
        text.Translations.Add(new Translation("horse_name", "Häst på ängen"));

        var read = new TextResourceReader().FromMemory(new TextResourceWriter().ToMemory(text));

        Assert.Equal(text.Translations.Select(t => (t.TextId, t.TextTranslation)), read.Translations.Select(t => (t.TextId, t.TextTranslation)));
        Assert.Contains("\"TextTranslation\": \"Häst på ängen\"", TextResourceConverter.ToJson(read));
    }

    [Fact]
    public void Compatibility_levels_check_class_id_and_version()
    {
        var shader = new ShaderResourceWriter().ToMemory(new ShaderResource { FileVersion = 22 });
        var otherType = (byte[])shader.Clone();
        // Only the first byte is replaced, with the texture class id, so the rest of the shader
        // bytes stay valid.
        otherType[0] = (byte)PXClassID.TEXTURE_RESOURCE;
        var otherVersion = new ShaderResourceWriter().ToMemory(new ShaderResource { FileVersion = 21 });
        var reader = new ShaderResourceReader();

        // A wrong class id is refused by Strict and by Loose, and refusal returns null instead of
        // throwing. Only None reads it.
        Assert.Null(reader.FromMemory(otherType, CompatibilityCheckLevel.Strict));
        Assert.Null(reader.FromMemory(otherType, CompatibilityCheckLevel.Loose));
        Assert.NotNull(reader.FromMemory(otherType, CompatibilityCheckLevel.None));
        // Version 21 against the expected 22 is refused only by Strict; Loose accepts it.
        Assert.Null(reader.FromMemory(otherVersion, CompatibilityCheckLevel.Strict));
        Assert.NotNull(reader.FromMemory(otherVersion, CompatibilityCheckLevel.Loose));
    }

    [Fact]
    public void Unexpected_values_and_trailing_bytes_are_refused()
    {
        var shader = new ShaderResourceWriter().ToMemory(new ShaderResource { FileVersion = 22 });
        var badConstant = (byte[])shader.Clone();
        badConstant[12] = 7; // the int after the header, always 0

        Assert.Throws<InvalidDataException>(() => new ShaderResourceReader().FromMemory(badConstant));
        // A single extra byte after a valid shader is enough for the reader to throw.
        Assert.Throws<InvalidDataException>(() => new ShaderResourceReader().FromMemory(shader.Concat(new byte[] { 0 }).ToArray()));
    }

    [Fact]
    public void Mesh_with_material_exports_to_fbx()
    {
        // Version 20 mesh whose two submeshes both use "fur", so both map to the one material
        // passed in.
        var mesh = new MeshResourceReader().FromMemory(new MeshResourceWriter().ToMemory(Mesh("rock", 20, "fur", "fur")))!;
        var material = new MaterialResourceReader().FromMemory(Material("fur", true, "coat"))!;

        var scene = MeshResourceConverter.ToAssimpScene(mesh, material, "textures/");
        var blob = new AssimpContext().ExportToBlob(scene, "fbx");

        // The diffuse path is the prefix, then the material's first texture name, then ".dds".
        Assert.Equal("textures/coat.dds", scene.Materials[0].TextureDiffuse.FilePath);
        Assert.NotEmpty(blob.Data);
        var bare = new MaterialResourceReader().FromMemory(Material("fur", true))!;
        Assert.False(MeshResourceConverter.ToAssimpScene(mesh, bare, "textures/").Materials[0].HasTextureDiffuse);
    }

    [Fact]
    public void Cold_storage_archives_give_back_names_and_bytes()
    {
        // The folder is not created here; WriteCsaV1 creates it.
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        WriteCsaV1(Path.Combine(folder, "data.csa"), ("a.pte", new byte[] { 1, 2 }), ("b/c.pme", new byte[] { 3 }));
        // WriteCsaV3 writes the header file plus p.csa beside it, and the reader takes the header
        // path.
        WriteCsaV3(Path.Combine(folder, "p.csaheader"), ("x.text", new byte[] { 4 }), ("y/z.pmt", new byte[] { 5, 6, 7 }));

        var v1 = ColdStorageArchiveV1Reader.FromFile(Path.Combine(folder, "data.csa"))!;
        var v3 = ColdStorageArchiveV3Reader.FromFile(Path.Combine(folder, "p.csaheader"), true)!;

        Assert.Equal(new[] { ("a.pte", "1,2"), ("b/c.pme", "3") }, v1.Items.Select(i => (i.Name, string.Join(",", i.Data))));
        Assert.Equal(2, v3.FileCount);
        Assert.Equal(new[] { ("x.text", "4"), ("y/z.pmt", "5,6,7") }, v3.ColdStorageFileInfoCollection.Items.Select(i => (i.Name, string.Join(",", i.Data))));
    }
}
