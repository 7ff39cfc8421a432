/*
 * Writes the header, a zero int and the vertex and fragment strings, the order
 * ShaderResourceReader expects, and returns the bytes.
 */
namespace PXtractorLibrary;

public class ShaderResourceWriter : BaseResourceWriter<ShaderResource>
{
    public override int[] SupportedFileVersions => new int[] { 20, 22, 23, 24, 25, 26 };

    public override byte[] ToMemory(ShaderResource resource)
    {
        ArgumentNullException.ThrowIfNull(resource);

        using var ms = new MemoryStream();
        using var bw = new BinaryWriter(ms);

        WriteResourceHeader(bw, resource);

        bw.Write(0);
        bw.WritePXString(resource.VertexShader, false);
        bw.WritePXString(resource.FragmentShader, false);

        return ms.ToArray();
    }
}
