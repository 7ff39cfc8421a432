/*
 * Serializes a TextResource to indented JSON.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace PXtractorLibrary;

public static class TextResourceConverter
{
    public static string ToJson(TextResource textResource)
    {
        var serializeOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
        };

        return JsonSerializer.Serialize(textResource, serializeOptions);
    }
}
