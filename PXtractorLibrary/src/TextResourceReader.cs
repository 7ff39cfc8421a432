/*
 * Parses a text resource blob into a TextResource. It checks a fixed header (403, 0 and code page
 * 1252) and then reads the translation count. Each entry has a key, a zero int, a type flag, a
 * byte length and three marker values, followed by that many encrypted bytes that
 * Crypto.DecryptUnicodeString turns into the value. The stream and reader are held in fields that
 * each call replaces, so one instance should not parse two blobs at once.
 */
using BinaryReaderEx;

namespace PXtractorLibrary;

public class TextResourceReader
{
    private MemoryStream dataFilestream;
    private BinaryReader dataFilereader;

    public TextResource FromFile(string filePath)
    {
        var data = File.ReadAllBytes(filePath);
        return FromMemory(data);
    }

    public TextResource FromMemory(byte[] blob)
    {
        dataFilestream = new MemoryStream(blob);
        dataFilereader = new BinaryReader(dataFilestream);

        var result = new TextResource();
        //assert the header is fixed for this resource type
        dataFilereader.ReadInt32AndAssert(403);
        dataFilereader.ReadInt32AndAssert(0);
        result.CodePage = dataFilereader.ReadInt32AndAssert(1252);

        // Signed count; zero or a negative value gives a resource with no translations.
        int translationCount = dataFilereader.ReadInt32();

        for (int i = 0; i < translationCount; i++)
        {
            string? key = dataFilereader.ReadPXString();
            dataFilereader.ReadInt32AndAssert(0);

            // Unclear what the first value means
            int type = dataFilereader.ReadInt32AndAssert(0, 1);
            // Number of encrypted bytes that follow the three marker values, not a character
            // count.
            int byteLength = dataFilereader.ReadInt32();

            // When the 2nd value is 0, the following is always [5, 0, 1].
            if (type == 0)
            {
                dataFilereader.ReadInt32AndAssert(5);
                dataFilereader.ReadInt32AndAssert(0);
                dataFilereader.ReadInt32AndAssert(1);
            }
            else
            {
                // With type 1, the markers are single bytes, so they take 3 bytes instead of the
                // 12 read for type 0; reading the wrong width would shift every later field.
                dataFilereader.ReadByteAndAssert(5);
                dataFilereader.ReadByteAndAssert(0);
                dataFilereader.ReadByteAndAssert(1);
            }

            // Decryption happens per entry, on exactly byteLength bytes, before the next key is
            // read.
            string value = Crypto.DecryptUnicodeString(dataFilereader.ReadBytes(byteLength));

            result.Translations.Add(new Translation(key, value));
        }

        return result;
    }
}
