/*
 * Serializes a TextureResource by taking the reader's version branches in the same order, so that
 * TextureResourceReader can read the output back. The base class writes the shared header first,
 * and then each version-dependent field is written where the reader expects it. Nullable
 * properties are dereferenced with .Value only for versions that contain them, so the caller must
 * set them for those versions or an InvalidOperationException is thrown.
 */
using BinaryWriterEx;

namespace PXtractorLibrary;

public class TextureResourceWriter : BaseResourceWriter<TextureResource>
{
    public override int[] SupportedFileVersions => new[] { 4, 5, 8, 9, 10, 11, 12, 13, 17, 19, 20, 21, 22, 23, 24, 25, 26 };

    public override byte[] ToMemory(TextureResource resource)
    {
        ArgumentNullException.ThrowIfNull(resource);

        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);

        WriteResourceHeader(writer, resource);
        // HeaderUnknown1 must be non-null for every version except 12.
        if (resource.FileVersion != 12)
            writer.Write(resource.HeaderUnknown1.Value);

        if (resource.FileVersion <= 12)
        {
            writer.Write(resource.Type);
            writer.Write(resource.MipMapCount);
            writer.Write((byte)resource.QualityPriority);
            writer.Write((byte)resource.FileFormat);
        }

        writer.Write(resource.TextureWidth);
        writer.Write(resource.TextureHeight);
        writer.Write((int)resource.Pixelformat);

        // TextureMapType must be set for versions above 13, and WrapX, WrapY, WrapZ and Filter for
        // versions 11 and up.
        if (resource.FileVersion > 13)
            writer.Write((byte)resource.TextureMapType.Value);

        if (resource.FileVersion >= 11)
        {
            writer.Write((byte)resource.WrapX.Value);
            writer.Write((byte)resource.WrapY.Value);
            writer.Write((byte)resource.WrapZ.Value);
            writer.Write((byte)resource.Filter.Value);
        }

        if (resource.FileVersion >= 13)
        {
            writer.Write(resource.Type);
            writer.Write(resource.MipMapCount);
            writer.Write((byte)resource.QualityPriority);
            writer.Write((byte)resource.FileFormat);
        }

        // The size comes from TextureSize, not from TextureData.Length; the reader reads exactly
        // TextureSize bytes, so the two must agree for the output to read back.
        writer.Write(resource.TextureSize);
        writer.Write(resource.TextureData);

        return stream.ToArray();
    }
}
