/*
 * Runs Exporter in raw mode over sample archives and folders and inspects the written files, the
 * result counts and the log. Sources come from Samples or SliFolder, and each run writes to a new
 * destination from Runs. The tests cover multi-file and single-file archives, .sli folders, the
 * three folder layouts, a path that escapes the destination, and cancellation.
 */
using SSO_Extract;
using Xunit;
using static PXtractor.Tests.Samples;

namespace PXtractor.Tests;

public class RawExtractionTests
{
    [Fact]
    public async Task Multifile_csa_writes_every_entry_and_logs_the_run()
    {
        var source = Runs.NewFolder();
        WriteCsaV3(Path.Combine(source, "p_00000000.csaheader"), ("a.pte", new byte[] { 1 }), ("models/b.pme", new byte[] { 2 }));
        WriteCsaV3(Path.Combine(source, "p_00000001.csaheader"), ("lang/en.text", new byte[] { 3 }));
        // A third header holding only the int 9 is not a valid archive. It adds nothing to the
        // count, which stays at the three entries of the first two archives.
        File.WriteAllBytes(Path.Combine(source, "p_00000002.csaheader"), new byte[] { 9, 0, 0, 0 });
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV3, ExtractionMode.Raw);

        Assert.Equal(3, results.ResourcesExtracted);
        Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(run.Out("models/b.pme")));
        Assert.True(File.Exists(run.Out("lang/en.text")));
        var log = Directory.GetFiles(run.Destination, "ssoextract_log_*.txt").Single();
        // The log is written into the destination folder and has to report the same count.
        Assert.Contains("3 resources extracted.", File.ReadAllText(log));
    }

    [Fact]
    public async Task Data_csa_refuses_an_entry_outside_the_destination()
    {
        var source = Runs.NewFolder();
        WriteCsaV1(Path.Combine(source, "data.csa"), ("a.pte", new byte[] { 1 }), ("../escape.bin", new byte[] { 9 }), ("dir/b.pme", new byte[] { 2 }));
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV1, ExtractionMode.Raw);

        // The "../escape.bin" entry counts as one failure, and the entries before and after it are
        // still extracted.
        Assert.Equal((2, 1), (results.ResourcesExtracted, results.ResourcesFailed));
        Assert.True(File.Exists(run.Out("dir/b.pme")));
        Assert.False(File.Exists(Path.Combine(run.Destination, "..", "escape.bin")));
    }

    [Fact]
    public async Task Sli_folder_writes_every_indexed_file()
    {
        var source = SliFolder();
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.SliFolder, ExtractionMode.Raw);

        // Four files: the mesh, texture, material and sound that the sample index names.
        Assert.Equal(4, results.ResourcesExtracted);
        Assert.All(Sli().Files, f => Assert.Equal(f.Data, File.ReadAllBytes(run.Out(f.Name))));
    }

    [Fact]
    public async Task Data_csa_holding_an_sli_index_extracts_what_it_indexes()
    {
        var source = Runs.NewFolder();
        var (index, files) = Sli();
        WriteCsaV1(Path.Combine(source, "data.csa"), files.Prepend(("Library.sli", index)).ToArray());
        var run = new Runs();

        var results = await run.Export(source, ArchiveType.CsaV1, ExtractionMode.Raw);

        Assert.Equal(4, results.ResourcesExtracted);
        Assert.True(File.Exists(run.Out("neigh.snd")));
        // The index is used to find the entries but is not written out itself.
        Assert.False(File.Exists(run.Out("Library.sli")));
    }

    [Theory]
    [InlineData(FolderStructure.ByArchiveStructure, "horse.msh", "coat.tex")]
    [InlineData(FolderStructure.BySourceStructure, "art/models/horse.msh", "art/textures/coat.tex")]
    [InlineData(FolderStructure.ByResourceType, "msh/horse.msh", "tex/coat.tex")]
    public async Task Layouts_place_the_files(FolderStructure layout, string mesh, string texture)
    {
        var run = new Runs();

        await run.Export(SliFolder(), ArchiveType.SliFolder, ExtractionMode.Raw, layout);

        Assert.True(File.Exists(run.Out(mesh)), mesh);
        Assert.True(File.Exists(run.Out(texture)), texture);
    }

    [Fact]
    public async Task Cancel_stops_between_entries_and_keeps_the_counts()
    {
        var source = Runs.NewFolder();
        WriteCsaV3(Path.Combine(source, "p_0.csaheader"), ("a.bin", new byte[] { 1 }), ("b.bin", new byte[] { 2 }));
        WriteCsaV3(Path.Combine(source, "p_1.csaheader"), ("c.bin", new byte[] { 3 }), ("d.bin", new byte[] { 4 }));
        using var cancel = new CancellationTokenSource();
        var archivesStarted = 0;
        // Cancels when the second archive starts, before its first entry.
        var run = new Runs { OnReport = m => { if (m.Message.EndsWith("(0/2)") && ++archivesStarted == 2) cancel.Cancel(); } };

        var results = await run.Export(source, ArchiveType.CsaV3, ExtractionMode.Raw, token: cancel.Token);

        // Both entries of the first archive finish, the second archive stops before its first
        // entry, and nothing counts as failed.
        Assert.Equal((2, 0), (results.ResourcesExtracted, results.ResourcesFailed));
        Assert.Equal(2, Directory.GetFiles(run.Destination, "*.bin").Length);
    }

    /// <summary>
    /// Writes the sample index as Library.sli next to every file it names, in a new folder, and
    /// returns that folder's path.
    /// </summary>
    internal static string SliFolder()
    {
        var source = Runs.NewFolder();
        var (index, files) = Sli();
        File.WriteAllBytes(Path.Combine(source, "Library.sli"), index);
        foreach (var (name, data) in files)
            File.WriteAllBytes(Path.Combine(source, name), data);
        return source;
    }
}
