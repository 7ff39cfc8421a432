namespace PXtractorLibrary;

public class ColdStorageV1FileInfo
{
    public string Name { get; set; } = string.Empty;
    public byte[] Data { get; set; } = Array.Empty<byte>();
}

public class ColdStorageArchiveV1
{
    public List<ColdStorageV1FileInfo> Items { get; set; } = new();
}

/// <summary>
/// Reads data.csa: an int entry count, then per entry a PXString name, an int size and the bytes.
/// </summary>
public static class ColdStorageArchiveV1Reader
{
    public static ColdStorageArchiveV1? FromFile(string filePath)
    {
        using var reader = new BinaryReader(File.OpenRead(filePath));
        var archive = new ColdStorageArchiveV1();
        var count = reader.ReadInt32();
        for (var i = 0; i < count; i++)
        {
            archive.Items.Add(new ColdStorageV1FileInfo { Name = reader.ReadPXString(), Data = reader.ReadBytes(reader.ReadInt32()) });
        }

        return archive;
    }
}

public class ColdStorageFileInfoCollection
{
    public List<ColdStorageV1FileInfo> Items { get; set; } = new();
}

public class ColdStorageArchiveV3
{
    public int FileCount { get; set; }
    public ColdStorageFileInfoCollection ColdStorageFileInfoCollection { get; set; } = new();
}

/// <summary>
/// Reads x.csaheader: the int 3, an int entry count, then per entry a PXString name, a long offset
/// and an int size; the bytes lie at that offset in x.csa beside it.
/// </summary>
public static class ColdStorageArchiveV3Reader
{
    public static ColdStorageArchiveV3? FromFile(string headerPath, bool loadData)
    {
        using var reader = new BinaryReader(File.OpenRead(headerPath));
        using var data = loadData ? File.OpenRead(Path.ChangeExtension(headerPath, "csa")) : null;
        reader.ReadInt32AndAssert(3);
        var archive = new ColdStorageArchiveV3 { FileCount = reader.ReadInt32() };
        for (var i = 0; i < archive.FileCount; i++)
        {
            var item = new ColdStorageV1FileInfo { Name = reader.ReadPXString() };
            var offset = reader.ReadInt64();
            var size = reader.ReadInt32();
            if (data != null)
            {
                data.Position = offset;
                item.Data = new byte[size];
                data.ReadExactly(item.Data, 0, size);
            }

            archive.ColdStorageFileInfoCollection.Items.Add(item);
        }

        return archive;
    }
}
