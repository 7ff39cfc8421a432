/*
 * Skin entry of the index, naming the mesh it refers to.
 */
namespace PXtractorLibrary.Starshine
{
    public class SliSkin : BaseSliResource
    {
        public SliSkin() { ResourceType = LegacyResourceType.SkinResource; }
        public string MeshName { get; set; }
    }
}
