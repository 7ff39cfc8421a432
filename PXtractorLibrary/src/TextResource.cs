/*
 * Holds a code page and a list of text id and translation pairs. Being a list, it allows repeated
 * ids.
 */
namespace PXtractorLibrary;

public class TextResource
{
    public int CodePage { get; set; }

    public List<Translation> Translations { get; set; } = new();
}

public class Translation
{
    public Translation(string textId, string textTranslation)
    {
        TextId = textId;
        TextTranslation = textTranslation;
    }

    public string TextId { get; set; }

    public string TextTranslation { get; set; }
}
