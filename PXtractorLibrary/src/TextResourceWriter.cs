/*
 * Serializes a TextResource into a byte array using the same header as TextResourceReader: 403, 0,
 * the code page and the translation count. Each translation is then written as its key, two zero
 * ints and its text via WriteWideString. ToFile is a thin wrapper that writes the result of
 * ToMemory to disk.
 */
using BinaryWriterEx;

namespace PXtractorLibrary;

public class TextResourceWriter
{
    protected MemoryStream memoryStream;
    protected BinaryWriter binaryWriter;

    public void ToFile(TextResource resource, string destination)
    {
        ArgumentNullException.ThrowIfNull(resource);

        var data = ToMemory(resource);
        File.WriteAllBytes(destination, data);
    }

    public byte[] ToMemory(TextResource resource)
    {
        ArgumentNullException.ThrowIfNull(resource);

        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);

        {
            writer.Write(403);
            writer.Write(0);
            writer.Write(resource.CodePage);

            // The count is taken from the same list that the loop writes, so it always matches the
            // number of entries that follow.
            writer.Write(resource.Translations.Count);
        }

        foreach (var translation in resource.Translations)
        {
            // Entries are written in list order, key first; the true flag is passed through to
            // WritePXString as given.
            writer.WritePXString(translation.TextId, true);

            // Write fixed constants
            writer.Write(0);
            writer.Write(0);
            writer.WriteWideString(translation.TextTranslation);
        }

        return stream.ToArray();
    }
}
