/*
 * Reads the header, then a constant zero int, then the vertex and fragment strings, checking that
 * the data ends there. Returns null when the header check fails, and matches the layout of
 * ShaderResourceWriter.
 */
namespace PXtractorLibrary;

public class ShaderResourceReader : BaseResourceReader<ShaderResource>
{
    public override int[] SupportedFileVersions => new int[] { 20, 22, 23, 24, 25, 26 };

    public override ShaderResource? FromMemory(byte[] blob, CompatibilityCheckLevel compatibility = CompatibilityCheckLevel.Strict)
    {
        dataFilestream = new MemoryStream(blob);
        dataFilereader = new BinaryReader(dataFilestream);

        var result = new ShaderResource();

        if (!ReadResourceHeader(result, compatibility))
        {
            return null;
        }

        // Must be zero, or the check fails; the writer emits the same zero.
        dataFilereader.ReadInt32AndAssert(0);

        result.VertexShader = dataFilereader.ReadPXString();
        result.FragmentShader = dataFilereader.ReadPXString();

        dataFilereader.AssertEndOFile();
        return result;
    }
}
