/*
 * Writes one extracted file under the destination folder in the chosen layout, creating the
 * folders it needs.
 */
namespace SSO_Extract;

internal static class FileHelper
{
    /// <summary>
    /// None and ByArchiveStructure keep the name as stored; ByResourceType puts the file in a folder
    /// named after its extension; BySourceStructure puts it in the folder of sourceName (an .sli
    /// resource's original path, drive and root dropped), and without one keeps the stored name.
    /// </summary>
    public static void SaveToFile(string name, string destinationFolder, byte[] data, FolderStructure folderStructure, string? sourceName = null)
    {
        var path = Path.Combine(destinationFolder, name);
        if (folderStructure == FolderStructure.ByResourceType)
        {
            path = Path.Combine(destinationFolder, Path.GetExtension(name).TrimStart('.'), Path.GetFileName(name));
        }
        else if (folderStructure == FolderStructure.BySourceStructure && !string.IsNullOrEmpty(sourceName))
        {
            var sourceFolder = Path.GetDirectoryName(sourceName!.Replace('\\', '/')) ?? string.Empty;
            if (sourceFolder.Length > 1 && sourceFolder[1] == ':')
            {
                sourceFolder = sourceFolder.Substring(2);
            }

            path = Path.Combine(destinationFolder, sourceFolder.TrimStart('/', '\\'), Path.GetFileName(name));
        }

        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, data);
    }
}
