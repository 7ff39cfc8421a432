/*
 * Parses a texture blob whose field layout depends on FileVersion. After the shared header, which
 * makes the method return null when ReadResourceHeader fails, it reads fields in version-dependent
 * order. The block of Type, MipMapCount, QualityPriority and FileFormat comes before the
 * dimensions up to version 12 and after the wrap settings from version 13. Tracing the branches:
 * version 5 reads HeaderUnknown1, the early block, then the dimensions; version 12 skips
 * HeaderUnknown1 but reads the early block and the wrap block; version 13 reads HeaderUnknown1,
 * the wrap block and the late block; version 17 also reads TextureMapType. A final end-of-file
 * check requires the whole blob to be consumed.
 */
using BinaryReaderEx;

namespace PXtractorLibrary;

public class TextureResourceReader : BaseResourceReader<TextureResource>
{
    public override int[] SupportedFileVersions => new[] { 4, 5, 8, 9, 10, 11, 12, 13, 17, 19, 20, 21, 22, 23, 24, 25, 26 };

    public override TextureResource? FromMemory(byte[] blob,
        CompatibilityCheckLevel compatibility = CompatibilityCheckLevel.Strict)
    {
        // Replaces the inherited stream fields on each call, so one reader instance parses one
        // blob at a time.
        dataFilestream = new MemoryStream(blob);
        dataFilereader = new BinaryReader(dataFilestream);

        var textureResource = new TextureResource();

        if (ReadResourceHeader(textureResource, compatibility) == false)
            return null;

        if (textureResource.FileVersion != 12)
            textureResource.HeaderUnknown1 = dataFilereader.ReadInt32AndAssert(0, 1, 4);

        // Version 12 is missing these values ^-^
        if (textureResource.FileVersion <= 12)
        {
            textureResource.Type = dataFilereader.ReadByteAndAssert(0, 1);
            textureResource.MipMapCount = dataFilereader.ReadByte();
            textureResource.QualityPriority = (PX_TEXTURE_QUALITY_PRIORITY)dataFilereader.ReadByte();
            // In the early block, FileFormat may only be 1 or 32; the late block accepts 0, 2, 20
            // and 32.
            textureResource.FileFormat = (PX_TEXTURE_FILE_FORMAT)dataFilereader.ReadByteAndAssert(1, 32);
        }

        textureResource.TextureWidth = dataFilereader.ReadInt32();
        textureResource.TextureHeight = dataFilereader.ReadInt32();
        textureResource.Pixelformat = (PX_PIXELFORMAT)dataFilereader.ReadInt32();

        // TextureMapType seems to have been introduced at some point
        if (textureResource.FileVersion > 13)
            textureResource.TextureMapType = (PX_TEXTURE_MAP_TYPE)dataFilereader.ReadByte();

        // Versions below 11 leave WrapX, WrapY, WrapZ and Filter null.
        if (textureResource.FileVersion >= 11)
        {
            textureResource.WrapX = (PX_TEXTURE_ADDRESS)dataFilereader.ReadByteAndAssert(1, 2, 3);
            textureResource.WrapY = (PX_TEXTURE_ADDRESS)dataFilereader.ReadByteAndAssert(1, 2, 3);
            textureResource.WrapZ = (PX_TEXTURE_ADDRESS)dataFilereader.ReadByteAndAssert(1, 2, 3);
            textureResource.Filter = (PX_FILTER)dataFilereader.ReadByteAndAssert(0, 2, 32);
        }

        // These values were moved to higher up in version 12 and have moved in version 13
        if (textureResource.FileVersion >= 13)
        {
            // The meaning of the following value is unclear,
            // it's not saved to disk it seems, maybe an alignment issue?
            textureResource.Type = dataFilereader.ReadByteAndAssert(0, 1);
            textureResource.MipMapCount = dataFilereader.ReadByte();
            textureResource.QualityPriority = (PX_TEXTURE_QUALITY_PRIORITY)dataFilereader.ReadByte();
            textureResource.FileFormat =
                (PX_TEXTURE_FILE_FORMAT)dataFilereader.ReadByteAndAssert(0, 2, 20, 32);
        }

        // ReadBytes returns fewer bytes if the stream ends early; the end-of-file check that
        // follows then only confirms that nothing is left over.
        textureResource.TextureSize = dataFilereader.ReadInt32();
        textureResource.TextureData = dataFilereader.ReadBytes(textureResource.TextureSize);

        dataFilereader.AssertEndOFile();

        return textureResource;
    }
}
