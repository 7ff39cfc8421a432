namespace PXtractorLibrary;

public class MaterialResource : BaseResource
{
    public override PXClassID FileType => PXClassID.MATERIAL_RESOURCE;

    // Only present for the material flags that carry colours.
    public PXColor? DiffuseColor { get; set; }
    public PXColor? AmbientColor { get; set; }
    public PXColor? SpecularColor { get; set; }
    public PXColor? EmissiveColor { get; set; }

    public List<string> TextureResourceNames { get; set; } = new();
}
