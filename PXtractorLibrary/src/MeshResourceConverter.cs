/*
 * Builds an Assimp scene in memory from a parsed mesh resource and its materials. Materials are
 * converted first, in list order, and a "Default" material is added only when the list is empty.
 * Each submesh then becomes one triangle mesh: AddVerticesToAssimpMesh copies its vertex data, its
 * index order is reversed, and it gets a material by case-insensitive name match. Each mesh also
 * gets its own child node under a root node named after the resource, and the finished scene is
 * returned without being written anywhere.
 */
using Assimp;

namespace PXtractorLibrary;

public static class MeshResourceConverter
{
    /// <summary>
    /// Wraps the single material in a one-item list and uses the default ".dds" extension.
    /// </summary>
    public static Scene ToAssimpScene(MeshResource resource, MaterialResource material, string texturePath)
    {
        return ToAssimpScene(resource, new List<MaterialResource> { material }, texturePath);
    }

    /// <summary>
    /// texturePath and textureExtension are joined to the texture name as plain strings, so any
    /// separator must already be in texturePath: "tex/" + "rock" + ".dds" gives "tex/rock.dds".
    /// </summary>
    public static Scene ToAssimpScene(MeshResource resource, List<MaterialResource> materials, string texturePath, string textureExtension = ".dds")
    {
        var scene = new Scene()
        {
            RootNode = new(resource.ResourceName)
        };

        for (var m = 0; m < materials.Count; m++)
        {
            var material = materials[m];
            var assimpMaterial = new Assimp.Material() { Name = material.ResourceName };
            // Each color is copied only when the source has it; a missing color leaves that
            // property unset on the Assimp material.
            if (material.AmbientColor != null)
            {
                assimpMaterial.ColorAmbient = new(material.AmbientColor.R, material.AmbientColor.G, material.AmbientColor.B, material.AmbientColor.A);
            }

            if (material.DiffuseColor != null)
            {
                assimpMaterial.ColorDiffuse = new(material.DiffuseColor.R, material.DiffuseColor.G, material.DiffuseColor.B, material.DiffuseColor.A);
            }

            if (material.SpecularColor != null)
            {
                assimpMaterial.ColorSpecular = new(material.SpecularColor.R, material.SpecularColor.G, material.SpecularColor.B, material.SpecularColor.A);
            }

            if (material.EmissiveColor != null)
            {
                assimpMaterial.ColorEmissive = new(material.EmissiveColor.R, material.EmissiveColor.G, material.EmissiveColor.B, material.EmissiveColor.A);
            }

            // A material without textures stays untextured.
            if (material.TextureResourceNames.Count > 0)
            {
                // Only the first texture name becomes the diffuse texture, and any further names
                // are ignored.
                assimpMaterial.TextureDiffuse = new()
                {
                    TextureType = TextureType.Diffuse,
                    FilePath = texturePath + material.TextureResourceNames[0] + textureExtension,
                    Flags = (int)TextureFlags.UseAlpha
                };
            }

            // Every converted material is marked two-sided, but the "Default" fallback below is
            // not.
            assimpMaterial.IsTwoSided = true;

            // Scene material m is input material m, because materials are appended in loop order.
            scene.Materials.Add(assimpMaterial);
        }

        // Always add one as a minimum
        if (scene.Materials.Count == 0)
        {
            // This makes sure index 0, the fallback for every mesh below, always refers to a
            // material.
            var assimpMaterial = new Assimp.Material() { Name = "Default" };
            scene.Materials.Add(assimpMaterial);
        }

        // Each iteration appends exactly one mesh, so scene mesh s is submesh s, and the node
        // below relies on that.
        for (var s = 0; s < resource.SubMeshes.Count; s++)
        {
            var subMesh = resource.SubMeshes[s];

            var assimpMesh = new Assimp.Mesh()
            {
                Name = subMesh.Name,
                PrimitiveType = PrimitiveType.Triangle
            };

            AddVerticesToAssimpMesh(subMesh, assimpMesh);

            var indexes = new List<int>();
            // Reversing the whole list flips each triangle's winding and also the order of the
            // triangles: [0,1,2,3,4,5] becomes [5,4,3,2,1,0], which gives faces (5,4,3) and
            // (2,1,0).
            subMesh.Indices.ForEach(i => indexes.Add(i));
            indexes.Reverse();

            // Faces are built three indices at a time, so the index count should be a multiple of
            // 3.
            assimpMesh.SetIndices(indexes.ToArray(), 3);

            // Set the default one.
            assimpMesh.MaterialIndex = 0;

            // Find the material based on the submesh material name.
            if (!string.IsNullOrEmpty(subMesh.MaterialName))
            {
                // SingleOrDefault returns null when no name matches and throws
                // InvalidOperationException when two materials match the name ignoring case.
                var assimpMaterial = scene.Materials.SingleOrDefault(e => String.Compare(e.Name, subMesh.MaterialName, true) == 0);

                if (assimpMaterial != null)
                {
                    assimpMesh.MaterialIndex = scene.Materials.IndexOf(assimpMaterial);
                }
                else
                {
                    // An unmatched name falls back to material 0, the same as an empty name.
                    assimpMesh.MaterialIndex = 0;
                }
            }

            scene.Meshes.Add(assimpMesh);

            // The node takes the submesh name and refers to the mesh by index s.
            var node = new Node(assimpMesh.Name);
            node.MeshIndices.Add(s);

            scene.RootNode.Children.Add(node);
        }

        return scene;
    }

    /// <summary>
    /// Copies positions, plus whatever normals and UV channels the submesh's vertex format carries.
    /// The d and s fields are never copied. Each foreach casts to the struct type of the format, so
    /// a vertex of another runtime type throws InvalidCastException. A format not listed here
    /// leaves the mesh with no vertices.
    /// </summary>
    public static void AddVerticesToAssimpMesh(SubMeshResource subMeshResource, Assimp.Mesh assimpMesh)
    {
        switch (subMeshResource.VertexFormat)
        {
            case Vertex_Format.PX_VERTEX_VND:
                foreach (PX_VERTEX_VND vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }

                break;

            case Vertex_Format.PX_VERTEX_VDUV:
                // A component count of 2 marks only u and v as meaningful, and the third
                // coordinate is written as 0.
                assimpMesh.UVComponentCount[0] = 2;
                foreach (PX_VERTEX_VDUV vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                }
                break;

            case Vertex_Format.PX_VERTEX_VDUV2:
                // The two-UV formats fill channels 0 and 1 side by side, so each channel has one
                // entry per vertex.
                assimpMesh.UVComponentCount[0] = 2;
                assimpMesh.UVComponentCount[1] = 2;
                foreach (PX_VERTEX_VDUV2 vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.TextureCoordinateChannels[1].Add(new(vertex.tu2, vertex.tv2, 0.0f));
                }
                break;


            case Vertex_Format.PX_VERTEX_VNDUV:
                assimpMesh.UVComponentCount[0] = 2;
                foreach (PX_VERTEX_VNDUV vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }

                break;


            case Vertex_Format.PX_VERTEX_VNDUV2:
                assimpMesh.UVComponentCount[0] = 2;
                assimpMesh.UVComponentCount[1] = 2;
                foreach (PX_VERTEX_VNDUV2 vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.TextureCoordinateChannels[1].Add(new(vertex.tu2, vertex.tv2, 0.0f));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }
                break;

            case Vertex_Format.PX_VERTEX_VNUV:
                assimpMesh.UVComponentCount[0] = 2;
                foreach (PX_VERTEX_VNUV vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }

                break;

            case Vertex_Format.PX_VERTEX_VNUV2:
                assimpMesh.UVComponentCount[0] = 2;
                assimpMesh.UVComponentCount[1] = 2;
                foreach (PX_VERTEX_VNUV2 vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.TextureCoordinateChannels[1].Add(new(vertex.tu2, vertex.tv2, 0.0f));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }
                break;

            case Vertex_Format.PX_VERTEX_VUV:
                assimpMesh.UVComponentCount[0] = 2;
                foreach (PX_VERTEX_VUV vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                }

                break;

            case Vertex_Format.PX_VERTEX_VUV2:
                assimpMesh.UVComponentCount[0] = 2;
                assimpMesh.UVComponentCount[1] = 2;
                foreach (PX_VERTEX_VUV2 vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.TextureCoordinateChannels[1].Add(new(vertex.tu2, vertex.tv2, 0.0f));
                }
                break;

            // Only the single UV pair and the normal are taken here, and the s field is skipped.
            case Vertex_Format.PX_VERTEX_VNDSUV:
                assimpMesh.UVComponentCount[0] = 2;
                foreach (PX_VERTEX_VNDSUV vertex in subMeshResource.Vertices)
                {
                    assimpMesh.Vertices.Add(new(vertex.v.X, vertex.v.Y, vertex.v.Z));
                    assimpMesh.TextureCoordinateChannels[0].Add(new(vertex.tu, vertex.tv, 0.0f));
                    assimpMesh.Normals.Add(new(vertex.n.X, vertex.n.Y, vertex.n.Z));
                }
                break;
        }
    }


}
