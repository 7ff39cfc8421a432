/*
 * Extracts a data.csa that holds .sli indexes and the files they name, through the same body as
 * ExtractorSliFolder.
 */
using PXtractorLibrary;

namespace SSO_Extract;

internal class ExtractorSliCsaV1 : ExtractorSliFolder
{
    private readonly ColdStorageArchiveV1 _archive;

    public ExtractorSliCsaV1(IExportController controller) : base(controller)
    {
        _archive = ColdStorageArchiveV1Reader.FromFile(Path.Combine(controller.SourceFolder, "data.csa"))!;
    }

    protected override IEnumerable<string> IndexNames()
    {
        return _archive.Items.Where(e => e.Name.EndsWith(".sli", StringComparison.InvariantCultureIgnoreCase)).Select(e => e.Name);
    }

    protected override byte[] ReadFile(string name)
    {
        return _archive.Items.First(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)).Data;
    }
}
