/*
 * End-to-end conversion tests: each builds source archives or folders from sample resources, runs
 * an export in convert mode through Runs, then checks the output files and the counts in the
 * returned results. They cover multi-archive csaheader sets, a single data.csa, .sli indexes in a
 * folder or inside data.csa, broken entries, and the order of progress steps.
 */
using Assimp;
using PXtractorLibrary;
using SSO_Extract;
using Xunit;
using static PXtractor.Tests.Samples;

namespace PXtractor.Tests;

public class ConversionTests
{
    /// <summary>
    /// Serialises a texture resource wrapping the given bytes, with NORMAL quality unless another
    /// is passed.
    /// </summary>
    private static byte[] TextureFile(string name, byte[] data, PX_TEXTURE_QUALITY_PRIORITY quality = PX_TEXTURE_QUALITY_PRIORITY.NORMAL) =>
        new TextureResourceWriter().ToMemory(Texture(name, data, quality: quality));

    private static byte[] MeshFile(string name, params string[] materials) => new MeshResourceWriter().ToMemory(Mesh(name, 20, materials));

    /// <summary>
    /// A one-entry text resource whose translation has a non-ASCII letter, checked later in the
    /// JSON output.
    /// </summary>
    private static byte[] TextFile()
    {
        var text = new TextResource { CodePage = 1252 };
        text.Translations.Add(new Translation("ride", "Rid iväg"));
        return new TextResourceWriter().ToMemory(text);
    }

    [Fact]
    public async Task Multifile_csa_converts_textures_models_and_texts()
    {
        var source = Runs.NewFolder();
        // Resources are split over two archives, so the mesh in p_1 relies on a material and
        // texture from p_0.
        WriteCsaV3(Path.Combine(source, "p_0.csaheader"),
            ("wood.pte", TextureFile("wood", Dds)), ("photo.pte", TextureFile("photo", Jpeg)),
            ("grass.pte", TextureFile("ui/grass", Crn, PX_TEXTURE_QUALITY_PRIORITY.NEVER_RESIZE_CRUNCH)),
            ("wood.pmt", Material("woodmat", true, "wood")));
        WriteCsaV3(Path.Combine(source, "p_1.csaheader"),
            ("crate.pme", MeshFile("props/crate", "woodmat", "woodmat")), ("lang/en.text", TextFile()));
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV3, ExtractionMode.Convert);

        Assert.Equal(Dds, File.ReadAllBytes(run.Out("wood.dds")));
        Assert.Equal(Jpeg, File.ReadAllBytes(run.Out("photo.jpg")));
        // The crunched texture is expected to come out as DDS under its path name, with no .crn
        // left behind.
        Assert.StartsWith("DDS", File.ReadAllText(run.Out("ui/grass.dds")));
        Assert.False(File.Exists(run.Out("ui/grass.crn")));
        var scene = new AssimpContext().ImportFile(run.Out("props/crate.fbx"));
        Assert.Equal(6, scene.Meshes.Sum(m => m.VertexCount));
        Assert.Contains(scene.Materials, m => m.TextureDiffuse.FilePath == "wood.dds");
        Assert.Contains("\"TextTranslation\": \"Rid iväg\"", File.ReadAllText(run.Out("lang/en.json")));
        // Three textures, one mesh and one text go in, so each is expected to convert once.
        Assert.Equal((3, 1, 1), (results.TexturesConverted, results.ModelsConverted, results.TranslationsConverted));
    }

    [Fact]
    public async Task Data_csa_converts_textures_and_models()
    {
        var source = Runs.NewFolder();
        WriteCsaV1(Path.Combine(source, "data.csa"),
            ("wood.pte", TextureFile("wood", Dds)), ("wood.pmt", Material("woodmat", false, "wood")), ("barn.pme", MeshFile("barn", "woodmat")));
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV1, ExtractionMode.Convert);

        Assert.True(File.Exists(run.Out("wood.dds")));
        Assert.NotEmpty(new AssimpContext().ImportFile(run.Out("barn.fbx")).Meshes);
        Assert.Equal((1, 1), (results.TexturesConverted, results.ModelsConverted));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Sli_textures_become_tga_and_meshes_fbx(bool inDataCsa)
    {
        // With inDataCsa set, the same sample index and files are packed into data.csa, with the
        // index named Library.sli, which the data.csa extractor finds by its extension.
        var source = RawExtractionTests.SliFolder();
        if (inDataCsa)
        {
            var (index, files) = Sli();
            source = Runs.NewFolder();
            WriteCsaV1(Path.Combine(source, "data.csa"), files.Append(("Library.sli", index)).ToArray());
        }
        var run = new Runs();

        var results = await run.Export(source, inDataCsa ? ArchiveType.CsaV1 : ArchiveType.SliFolder, ExtractionMode.Convert);

        // The .sli path writes texture files unchanged, so the .tga holds the sample bytes as they
        // were.
        Assert.Equal("tga-bytes", File.ReadAllText(run.Out("coat.tga")));
        var scene = new AssimpContext().ImportFile(run.Out("horse.fbx"));
        Assert.Equal(3, scene.Meshes.Single().VertexCount);
        Assert.Contains(scene.Materials, m => m.TextureDiffuse.FilePath == "coat.tga");
        Assert.Equal((1, 1), (results.TexturesConverted, results.ModelsConverted));
    }

    [Fact]
    public async Task Faults_are_counted_and_the_run_goes_on()
    {
        var source = Runs.NewFolder();
        var mesh = MeshFile("barn", "woodmat");
        // Each good entry has a broken twin: bad bytes under crunch quality, a shader resource
        // under a .pmt name, and the mesh cut short by five bytes.
        WriteCsaV3(Path.Combine(source, "p_0.csaheader"),
            ("wood.pte", TextureFile("wood", Dds)), ("bad.pte", TextureFile("bad", new byte[] { 0x48, 0x78, 1, 2 }, PX_TEXTURE_QUALITY_PRIORITY.NEVER_RESIZE_CRUNCH)),
            ("wood.pmt", Material("woodmat", false, "wood")), ("shader.pmt", new ShaderResourceWriter().ToMemory(new ShaderResource { FileVersion = 22 })),
            ("barn.pme", mesh), ("broken.pme", mesh.Take(mesh.Length - 5).ToArray()), ("en.text", TextFile()));
        // The same text name in a second archive, and an archive whose header is unreadable.
        WriteCsaV3(Path.Combine(source, "p_1.csaheader"), ("en.text", TextFile()));
        WriteCsaV3(Path.Combine(source, "p_2.csaheader"));
        // Overwrites the p_2 header so its first int is 9, which the V3 reader's assert on 3
        // rejects.
        File.WriteAllBytes(Path.Combine(source, "p_2.csaheader"), new byte[] { 9, 0, 0, 0 });
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV3, ExtractionMode.Convert);

        // One success and one failure of each kind; the unreadable archive and the repeated text
        // name must not stop the other outputs.
        Assert.Equal((1, 1), (results.TexturesConverted, results.TexturesFailed));
        Assert.Equal((1, 1), (results.ModelsConverted, results.ModelsFailed));
        Assert.Equal(1, results.MaterialsFailed);
        Assert.True(File.Exists(run.Out("wood.dds")));
        Assert.True(File.Exists(run.Out("barn.fbx")));
        Assert.True(File.Exists(run.Out("en.json")));
    }

    [Fact]
    public async Task Steps_one_to_three_end_with_done_and_step_four_ends_the_run()
    {
        var source = Runs.NewFolder();
        WriteCsaV1(Path.Combine(source, "data.csa"), ("wood.pte", TextureFile("wood", Dds)));
        var run = new Runs();

        await run.Export(source, ArchiveType.CsaV1, ExtractionMode.Convert);

        var messages = run.Messages.ToList();
        // Steps may report many progress lines, but each must end on "Done!", and step 4 must be
        // the final message.
        Assert.All(new[] { 1, 2, 3 }, step => Assert.Equal("Done!", messages.Last(m => m.Step == step).Message));
        Assert.Equal(4, messages.Last().Step);
        // Distinct keeps first-seen order, so this also requires the steps to first appear in
        // ascending order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, messages.Select(m => m.Step).Distinct().ToArray());
    }
}
