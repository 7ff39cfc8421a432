/*
 * Turns a SliMesh and its materials into an Assimp Scene. Materials are converted first so that
 * each submesh can find its material index by name. A Default material is added when none are
 * given, so index 0 is always valid. Each submesh becomes one Assimp mesh, with vertices from
 * AddVerticesToAssimpMesh and its triangle index order reversed. Each mesh gets its own child node
 * under a root node named after the resource.
 */
using Assimp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PXtractorLibrary.Starshine
{
    public static class SliMeshConverter
    {
        /// <summary>
        /// Single-material shortcut that uses the default ".tga" extension.
        /// </summary>
        public static Scene ToAssimpScene(SliMesh resource, SliMaterial material, string texturePath)
        {
            return ToAssimpScene(resource, [material], texturePath);
        }

        /// <summary>
        /// Mesh i in scene.Meshes corresponds to SubMeshes[i] and to the i-th child node, because
        /// exactly one mesh and one node are added per submesh, in order.
        /// </summary>
        public static Scene ToAssimpScene(SliMesh resource, List<SliMaterial> materials, string texturePath, string textureExtension = ".tga")
        {
            var scene = new Scene()
            {
                RootNode = new Node(resource.Name)
            };

            // Scene materials keep the order of the materials list, so materials[k] becomes scene
            // material k.
            var max = materials.Count;
            for(var mi = 0; mi < max; mi++)
            {
                var materialRef = materials[mi];
                var assimpMaterial = new Material()
                {
                    Name = materialRef.Name,
                };

                // Each colour is copied only when it is present, so a missing colour keeps
                // Assimp's default. The components map R, G, B and A one to one.
                if (materialRef.AmbientColor != null)
                {
                    assimpMaterial.ColorAmbient = new Color4D(materialRef.AmbientColor.R, materialRef.AmbientColor.G, materialRef.AmbientColor.B, materialRef.AmbientColor.A);
                }
                if (materialRef.DiffuseColor != null)
                {
                    assimpMaterial.ColorDiffuse = new Color4D(materialRef.DiffuseColor.R, materialRef.DiffuseColor.G, materialRef.DiffuseColor.B, materialRef.DiffuseColor.A);
                }
                if (materialRef.SpecularColor != null)
                {
                    assimpMaterial.ColorSpecular = new Color4D(materialRef.SpecularColor.R, materialRef.SpecularColor.G, materialRef.SpecularColor.B, materialRef.SpecularColor.A);
                }
                if (materialRef.EmissiveColor != null)
                {
                    assimpMaterial.ColorEmissive = new Color4D(materialRef.EmissiveColor.R, materialRef.EmissiveColor.G, materialRef.EmissiveColor.B, materialRef.EmissiveColor.A);
                }
                // A material without textures stays untextured.
                if (materialRef.TextureResourceNames.Count > 0)
                {
                    // Only the first texture name is used, and the parts are joined with no
                    // separator added. For example, texturePath "tex/", name "rock" and the
                    // default extension give "tex/rock.tga".
                    assimpMaterial.TextureDiffuse = new TextureSlot()
                    {
                        TextureType = TextureType.Diffuse,
                        FilePath = texturePath + materialRef.TextureResourceNames.First() + textureExtension,
                        Flags = (int)TextureFlags.UseAlpha
                    };
                }
                assimpMaterial.IsTwoSided = true;
                scene.Materials.Add(assimpMaterial);
            }

            // An empty materials list still yields one material, so MaterialIndex 0 below always
            // refers to a real material.
            if(scene.Materials.Count == 0)
            {
                var assimpMaterial = new Material()
                {
                    Name = "Default",
                };
                scene.Materials.Add(assimpMaterial);
            }

            var maxSubMeshes = resource.SubMeshes.Count;
            for(var smi = 0; smi < maxSubMeshes; smi++)
            {
                var subMesh = resource.SubMeshes[smi];

                // Mesh names are the resource name plus the submesh index, such as "crate-0" and
                // "crate-1".
                var mesh = new Assimp.Mesh()
                {
                    Name = resource.Name + "-" +  smi,
                    PrimitiveType = PrimitiveType.Triangle,
                    
                };

                AddVerticesToAssimpMesh(subMesh, mesh);

                // Indices are widened to int and the whole list is reversed. This reverses the
                // triangle order and flips each triangle's winding: [0,1,2, 3,4,5] becomes [5,4,3,
                // 2,1,0]. SetIndices then groups them by 3, matching the triples that
                // SliMeshReader appends.
                List<int> indexes = new List<int>();
                subMesh.Indices.ForEach(i => indexes.Add(i));
                indexes.Reverse();
                mesh.SetIndices([.. indexes], 3);

                // Material 0 is used when MaterialName is empty or matches no material.
                mesh.MaterialIndex = 0;

                if(!String.IsNullOrEmpty(subMesh.MaterialName))
                {
                    // Names are compared case-insensitively. If two scene materials match the
                    // name, SingleOrDefault throws.
                    var mat = scene.Materials.SingleOrDefault(e => String.Compare(e.Name, subMesh.MaterialName, true) == 0);
                    if(mat != null)
                    {
                        mesh.MaterialIndex = scene.Materials.IndexOf(mat);
                    }
                    else
                    {
                        mesh.MaterialIndex = 0;
                    }
                }
                scene.Meshes.Add(mesh);

                // Create node for mesh and attach to root
                var node = new Node(mesh.Name);
                // smi is this mesh's position in scene.Meshes, because one mesh is added per
                // iteration to a new scene.
                node.MeshIndices.Add(smi);

                scene.RootNode.Children.Add(node);
            }

            return scene;
        }

        /// <summary>
        /// Copies positions from subMeshResource into assimpMesh, plus normals and one or two UV
        /// channels where the format has them. Each vertex is cast to the class named by
        /// VertexFormat, so a vertex of another type throws InvalidCastException, and a format with
        /// no case adds nothing. Vertex order is kept, so the submesh's indices stay valid.
        /// </summary>
        public static void AddVerticesToAssimpMesh(SliSubMesh subMeshResource, Assimp.Mesh assimpMesh)
        {
            switch (subMeshResource.VertexFormat)
            {
                // Positions and normals only, so no UV channel is set up.
                case Vertex_Format.PX_VERTEX_VND:
                    {
                        foreach (PX_VERTEX_VND vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VDUV2:
                    {
                        // Each of the two UV channels uses 2 components. UVs are stored as
                        // Vector3D with a zero third component.
                        assimpMesh.UVComponentCount[0] = 2;
                        assimpMesh.UVComponentCount[1] = 2;
                        foreach (PX_VERTEX_VDUV2 vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.TextureCoordinateChannels[1].Add(new Vector3D(vertex.tu2, vertex.tv2, 0));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VNDUV2:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        assimpMesh.UVComponentCount[1] = 2;
                        foreach (PX_VERTEX_VNDUV2 vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.TextureCoordinateChannels[1].Add(new Vector3D(vertex.tu2, vertex.tv2, 0));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VDUV:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        foreach (PX_VERTEX_VDUV vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VNDUV:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        foreach (PX_VERTEX_VNDUV vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VNUV:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        foreach (PX_VERTEX_VNUV vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VNUV2:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        assimpMesh.UVComponentCount[1] = 2;
                        foreach (PX_VERTEX_VNUV2 vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.TextureCoordinateChannels[1].Add(new Vector3D(vertex.tu2, vertex.tv2, 0));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VUV:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        foreach (PX_VERTEX_VUV vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                        }
                        break;
                    }
                case Vertex_Format.PX_VERTEX_VUV2:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        assimpMesh.UVComponentCount[1] = 2;
                        foreach (PX_VERTEX_VUV2 vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.TextureCoordinateChannels[1].Add(new Vector3D(vertex.tu2, vertex.tv2, 0));
                        }
                        break;
                    }
                // Fills the same channels as the normal-plus-single-UV cases above.
                case Vertex_Format.PX_VERTEX_VNDSUV:
                    {
                        assimpMesh.UVComponentCount[0] = 2;
                        foreach (PX_VERTEX_VNDSUV vertex in subMeshResource.Vertices)
                        {
                            assimpMesh.Vertices.Add(new Vector3D(vertex.v.X, vertex.v.Y, vertex.v.Z));
                            assimpMesh.TextureCoordinateChannels[0].Add(new Vector3D(vertex.tu, vertex.tv, 0));
                            assimpMesh.Normals.Add(new Vector3D(vertex.n.X, vertex.n.Y, vertex.n.Z));
                        }
                        break;
                    }
            }
        }
    }
}
