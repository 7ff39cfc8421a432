/*
 * Material entry of the index. SliIndexWriter writes MaterialFlags, then the four colours and
 * Power only for certain flag values, then the three unknown ints, TextureCount and each texture
 * name.
 */
using System.Collections.Generic;

namespace PXtractorLibrary.Starshine
{
    public class SliMaterial : BaseSliResource
    {
        public SliMaterial() { ResourceType = LegacyResourceType.MaterialResource; }

        public int MaterialFlags {  get; set; }
        public PXColor DiffuseColor { get; set; }
        public PXColor AmbientColor { get; set; }
        public PXColor SpecularColor { get; set; }
        public PXColor EmissiveColor { get; set; }
        public float Power { get; set; }

        public int Unknown1 { get; set; }
        public int Unknown2 { get; set; }
        public int Unknown3 { get; set; }
        public int TextureCount { get; set; }

        public List<string> TextureResourceNames { get; set; } = new List<string>();
    }
}
