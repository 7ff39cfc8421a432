/*
 * Per-submesh data. Material names, bounds and Unknown1 are written by SliIndexWriter, while
 * Unknown2, VertexFormat, Vertices and Indices are filled by SliMeshReader.
 */
using System.Collections.Generic;

namespace PXtractorLibrary.Starshine
{
    public class SliSubMesh
    {
        public int Unknown1 { get; set; }

        public string? SomethingMaterialRelated { get; set; }
        public string? MaterialName { get; set; }
        public string? LightMap { get; set; }

        public PXSphere Sphere { get; set; }

        public PXBox Box { get; set; }

        public int Unknown2 { get; set; }


        // Vertex stuff

        public Vertex_Format VertexFormat { get; set; }
        public List<Base3dVertex> Vertices { get; set; } = new List<Base3dVertex>();


        /// <summary>
        /// Triangle corners, appended three at a time by the reader.
        /// </summary>
        public List<ushort> Indices { get; set; } = new List<ushort>();
    }
}
