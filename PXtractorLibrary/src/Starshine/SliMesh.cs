/*
 * Mesh entry of the index, holding the submeshes that the mesh reader, writer and converter walk
 * in order.
 */
using System.Collections.Generic;

namespace PXtractorLibrary.Starshine
{
    public class SliMesh : BaseSliResource
    {
        public SliMesh() { ResourceType = LegacyResourceType.MeshResource; }

        public List<SliSubMesh> SubMeshes { get; set; } = new List<SliSubMesh>();
    }
}
