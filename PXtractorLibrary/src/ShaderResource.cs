/*
 * Resource under the SHADER_RESOURCE class id holding a vertex and a fragment shader string, both
 * empty by default.
 */
namespace PXtractorLibrary;

public class ShaderResource : BaseResource
{
    public override PXClassID FileType => PXClassID.SHADER_RESOURCE;

    public string VertexShader { get; set; } = string.Empty;

    public string FragmentShader { get; set; } = string.Empty;
}
