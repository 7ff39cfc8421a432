/*
 * Parses a material resource from a byte blob: the shared header, a flags value, then four colours
 * and a power float only when the flags are in a fixed set. After that come three asserted ints
 * and a counted list of texture names, and the blob must end there. It returns null when the
 * header check fails for the given compatibility level and throws InvalidDataException on any
 * unexpected value.
 */
namespace PXtractorLibrary;

/// <summary>
/// Reads a .pmt: the resource header, then the material fields as the .sli index stores them.
/// </summary>
public class MaterialResourceReader : BaseResourceReader<MaterialResource>
{
    private static readonly int[] FlagsWithColors = { 136, 138, 140, 168, 170, 200, 202, 212, 214, 216, 218, 220, 232, 234, 238, 4296 };

    public override int[] SupportedFileVersions => new[] { 4, 5, 8, 9, 10, 11, 12, 13, 17, 19, 20, 21, 22, 23, 24, 25, 26 };

    public override MaterialResource? FromMemory(byte[] blob, CompatibilityCheckLevel compatibility = CompatibilityCheckLevel.Strict)
    {
        dataFilestream = new MemoryStream(blob);
        dataFilereader = new BinaryReader(dataFilestream);

        var result = new MaterialResource();
        if (!ReadResourceHeader(result, compatibility))
        {
            return null;
        }

        // Flags outside this list throw. Of those accepted, only ones also in FlagsWithColors
        // carry the colour block, e.g. 137 is accepted but reads no colours.
        var materialFlags = dataFilereader.ReadInt32AndAssert(136, 137, 138, 140, 168, 169, 170, 200, 201, 202, 212,
            214, 216, 217, 218, 220, 232, 233, 234, 238, 425, 457, 473, 4296, 4297, 4313, 4329);
        if (FlagsWithColors.Contains(materialFlags))
        {
            result.DiffuseColor = dataFilereader.ReadPXColorRGBA();
            result.AmbientColor = dataFilereader.ReadPXColorRGBA();
            result.SpecularColor = dataFilereader.ReadPXColorRGBA();
            result.EmissiveColor = dataFilereader.ReadPXColorRGBA();
            dataFilereader.ReadSingleAndAssert(); // Power
        }

        dataFilereader.ReadInt32AndAssert(0, 1, 4, 5, 6, 7, 8);
        dataFilereader.ReadInt32AndAssert(0, 65537, 1048592, 16777217, 131074, 2097184, 4194368, 262148, 524296, 8388608);
        dataFilereader.ReadInt32AndAssert(0, 1, 2);

        var textureCount = dataFilereader.ReadInt32();
        for (var i = 0; i < textureCount; i++)
        {
            result.TextureResourceNames.Add(dataFilereader.ReadPXString());
        }

        dataFilereader.AssertEndOFile();
        return result;
    }
}
