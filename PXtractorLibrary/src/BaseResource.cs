namespace PXtractorLibrary;

/// <summary>
/// Common header of every resource file: class id, file version and resource name.
/// </summary>
public abstract class BaseResource
{
    public abstract PXClassID FileType { get; }

    public int FileVersion { get; set; }

    public string ResourceName { get; set; } = string.Empty;
}
