namespace PXtractorLibrary;

public abstract class BaseResourceReader<T> where T : BaseResource
{
    protected MemoryStream dataFilestream = null!;
    protected BinaryReader dataFilereader = null!;

    public abstract int[] SupportedFileVersions { get; }

    public abstract T? FromMemory(byte[] blob, CompatibilityCheckLevel compatibility = CompatibilityCheckLevel.Strict);

    /// <summary>
    /// Reads the class id, file version and resource name. Strict refuses another class id or an
    /// unsupported version, Loose only another class id, None nothing.
    /// </summary>
    protected bool ReadResourceHeader(T resource, CompatibilityCheckLevel compatibility)
    {
        var classId = (PXClassID)dataFilereader.ReadUInt32();
        resource.FileVersion = dataFilereader.ReadInt32();
        resource.ResourceName = dataFilereader.ReadPXString();

        if (compatibility != CompatibilityCheckLevel.None && classId != resource.FileType)
        {
            return false;
        }

        return compatibility != CompatibilityCheckLevel.Strict || SupportedFileVersions.Contains(resource.FileVersion);
    }
}
