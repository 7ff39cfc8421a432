/*
 * Sound entry. After the shared prefix, the writer emits Unknown1, Duration and Unknown2 in that
 * order.
 */
namespace PXtractorLibrary.Starshine
{
    public class SliSound : BaseSliResource
    {
        public SliSound() { ResourceType = LegacyResourceType.SoundResource; }

        public int Unknown1 { get; set; }
        public float Duration { get; set; }
        public float Unknown2 { get; set; }

    }
}
