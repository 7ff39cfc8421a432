/*
 * Texture entry. After the shared prefix, the writer emits width, height, bit depth and Unknown1
 * as ushorts, and never writes Image.
 */
using System.Text.Json.Serialization;

namespace PXtractorLibrary.Starshine
{
    public class SliTexture : BaseSliResource
    {
        public SliTexture() { ResourceType = LegacyResourceType.TextureResource; }

        public ushort TextureWidth { get; set; }
        public ushort TextureHeight { get; set; }
        public ushort TextureBitDepth { get; set; }

        public ushort Unknown1 { get; set; }
        /// <summary>
        /// JsonIgnore leaves the Image bytes out of JSON output.
        /// </summary>
        [JsonIgnore]
        public byte[] Image { get; set; }
    }
}
