/*
 * Morph mesh entry: a base mesh name plus the morph names, each written after a uint.MaxValue
 * marker.
 */
using System.Collections.Generic;

namespace PXtractorLibrary.Starshine
{
    public class SliMorph : BaseSliResource
    {
        public SliMorph() { ResourceType = LegacyResourceType.MorphMeshResource; }

        public string MeshName { get; set; }
        public List<string> MorphMeshes = new List<string>();
    }
}
