/*
 * Base for resource writers: WriteResourceHeader emits class id, file version and resource name in
 * the order ReadResourceHeader reads them.
 */
namespace PXtractorLibrary;

public abstract class BaseResourceWriter<T> where T : BaseResource
{
    public abstract int[] SupportedFileVersions { get; }

    public abstract byte[] ToMemory(T resource);

    protected void WriteResourceHeader(BinaryWriter writer, T resource)
    {
        writer.Write((uint)resource.FileType);
        writer.Write(resource.FileVersion);
        writer.WritePXString(resource.ResourceName, false);
    }
}
