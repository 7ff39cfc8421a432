/*
 * Data classes for a mesh resource: a bounding sphere and box for the whole mesh plus a list of
 * submeshes. Each submesh has material and lightmap names, its own bounds, a sort modifier, and
 * index and vertex lists in a stated format.
 */
namespace PXtractorLibrary;

public class MeshResource : BaseResource
{
    public override PXClassID FileType => PXClassID.MESH_RESOURCE;

    public int HeaderUnknown1 { get; set; }
    public PXSphere Sphere { get; set; } = new();
    public PXBox Box { get; set; } = new();

    // Only written by file versions up to 11.
    public float? UnknownFloat { get; set; }

    public List<SubMeshResource> SubMeshes { get; set; } = new();
}

public class SubMeshResource
{
    public string Name { get; set; } = string.Empty;

    // Only written by file versions from 7 on.
    public int? Flags { get; set; }
    public int UnknownValue2 { get; set; }
    public string MaterialName { get; set; } = string.Empty;
    public string LightmapName { get; set; } = string.Empty;
    public PXSphere Sphere { get; set; } = new();
    public PXBox Box { get; set; } = new();
    public float SortModifier { get; set; }

    /// <summary>
    /// Tells which Base3dVertex subtype fills Vertices, as ReadVertexes chooses by format.
    /// </summary>
    public Vertex_Format VertexFormat { get; set; }
    public List<ushort> Indices { get; set; } = new();
    public List<Base3dVertex> Vertices { get; set; } = new();
}
