/*
 * Serializes a SliIndex to a binary layout: a fixed file header, then one record per item in list
 * order. Each record starts with the shared prefix from WriteHeader and continues with fields
 * chosen by the item's ResourceType, which also decides the cast to the concrete Sli class. ToFile
 * only wraps ToMemory and writes the resulting bytes to disk. Strings go through WritePXString,
 * and spheres, boxes and colours go through the Write overloads imported from
 * BinaryWriterExtensions.
 */
using System;
using System.IO;
using static PXtractorLibrary.Starshine.BinaryWriterExtensions;

namespace PXtractorLibrary.Starshine
{
    public static class SliIndexWriter
    {
        /// <summary>
        /// Creates or overwrites destination with the bytes from ToMemory. A null resource throws
        /// before any file access.
        /// </summary>
        public static void ToFile(SliIndex resource, string destination)
        {
            ArgumentNullException.ThrowIfNull(resource, nameof(resource));
            var blob = ToMemory(resource);
            File.WriteAllBytes(destination, blob);
        }

        /// <summary>
        /// Builds the whole blob in memory and returns the stream's bytes as an array.
        /// </summary>
        public static byte[] ToMemory(SliIndex resource)
        {
            ArgumentNullException.ThrowIfNull(resource, nameof(resource));

            using MemoryStream memoryStream = new MemoryStream();
            using BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            // Get the resource's specialized data and write it
            binaryWriter.Write(7); // Hopefully a version
            // The item count is a 4-byte little-endian int, so 3 items write 03 00 00 00. With the
            // int before it and the float and two ints after it, the file header is 20 bytes.
            binaryWriter.Write(resource.Items.Count);

            binaryWriter.Write(1.0f); // Unknown 5

            binaryWriter.Write(0); // Unknown 6
            binaryWriter.Write(0); // Unknown 7

            foreach(var item in resource.Items)
            {
                // ResourceType picks both the writer and the cast, so an item whose ResourceType
                // disagrees with its class throws InvalidCastException. A ResourceType value with
                // no case writes nothing for that item.
                switch(item.ResourceType)
                {
                    case LegacyResourceType.MeshResource: WriteMeshResource(binaryWriter, (SliMesh)item); break;
                    case LegacyResourceType.SoundResource: WriteSoundResource(binaryWriter, (SliSound)item); break;
                    case LegacyResourceType.TextureResource: WriteTextureResource(binaryWriter, (SliTexture)item); break;
                    case LegacyResourceType.MaterialResource: WriteMaterialResource(binaryWriter, (SliMaterial)item); break;
                    case LegacyResourceType.AnimationResource: WriteAnimationResource(binaryWriter, (SliAnimation)item); break;
                    case LegacyResourceType.FontResource: WriteFontResource(binaryWriter, (SliFont)item); break;
                    case LegacyResourceType.SkinResource: WriteSkinResource(binaryWriter, (SliSkin)item); break;
                    case LegacyResourceType.MorphMeshResource: WriteMorphMeshResource(binaryWriter, (SliMorph)item); break;
                    case LegacyResourceType.CollisionResource: WriteCollisionResource(binaryWriter, (SliCollision)item); break;
                }
            }

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Only the index metadata of each submesh is written here. SliMeshReader reads vertices
        /// and indices from a separate blob and checks that blob's submesh count against this list.
        /// </summary>
        private static void WriteMeshResource(BinaryWriter binaryWriter, SliMesh resource)
        {
            WriteHeader(binaryWriter, resource);

            binaryWriter.Write(resource.SubMeshes.Count);
            
            foreach(var subMesh in resource.SubMeshes)
            {
                binaryWriter.WritePXString(subMesh.SomethingMaterialRelated);
                binaryWriter.WritePXString(subMesh.MaterialName);
                binaryWriter.Write(subMesh.Sphere);
                binaryWriter.Write(subMesh.Box);
                binaryWriter.Write(subMesh.Unknown1);
                binaryWriter.WritePXString(subMesh.LightMap);
            }
        }

        private static void WriteSoundResource(BinaryWriter binaryWriter, SliSound resource)
        {
            WriteHeader(binaryWriter, resource);
            
            binaryWriter.Write(resource.Unknown1);
            binaryWriter.Write(resource.Duration);
            binaryWriter.Write(resource.Unknown2);
        }

        private static void WriteTextureResource(BinaryWriter binaryWriter, SliTexture resource)
        {
            WriteHeader(binaryWriter, resource);
            
            // Width, height, bit depth and Unknown1 are ushorts, so this block is 8 bytes.
            binaryWriter.Write(resource.TextureWidth);
            binaryWriter.Write(resource.TextureHeight);
            binaryWriter.Write(resource.TextureBitDepth);
            binaryWriter.Write(resource.Unknown1);
        }

        private static void WriteMaterialResource(BinaryWriter binaryWriter, SliMaterial resource)
        {
            WriteHeader(binaryWriter, resource);

            // The flags value is written first, and the same value then decides whether a colour
            // block follows.
            binaryWriter.Write(resource.MaterialFlags);

            // Flags in the first group add four colours and Power after the flags. Flags in the
            // second group, and any unlisted value, add nothing. For example, 0x88 writes the
            // colour block, while 0x89 and 0x100 go straight on to Unknown1.
            switch (resource.MaterialFlags) {
                case 0x88:
                case 0x8A:
                case 0x8C:

                case 0xA8:
                case 0xAA:

                case 0xC8:
                case 0xCA:

                case 0xD4:
                case 0xD6:
                case 0xD8:
                case 0xDA:
                case 0xDC:

                case 0xE8:
                case 0xEA:
                case 0xEE:
                case 0x10C8:
                    binaryWriter.Write(resource.DiffuseColor);
                    binaryWriter.Write(resource.AmbientColor);
                    binaryWriter.Write(resource.SpecularColor);
                    binaryWriter.Write(resource.EmissiveColor);
                    binaryWriter.Write(resource.Power);
                    break;
                case 0x89:
                case 0x8B:
                case 0xA9:
                case 0xC9:
                case 0xD7:
                case 0xD9:
                case 0xDB:
                case 0xE9:
                case 0xEB:
                case 0xEC:
                case 0xED:

                case 0x1C9:
                case 0x1D9:
                case 0x10C9:
                case 0x10D9:
                    break;

                default: break;
            }

            binaryWriter.Write(resource.Unknown1);
            binaryWriter.Write(resource.Unknown2);
            binaryWriter.Write(resource.Unknown3);

            // TextureCount is written as stored rather than taken from the list, and every name in
            // TextureResourceNames follows it.
            binaryWriter.Write(resource.TextureCount);
            foreach (var textureName in resource.TextureResourceNames)
                binaryWriter.WritePXString(textureName);
        }
        private static void WriteAnimationResource(BinaryWriter binaryWriter, SliAnimation resource)
        {
            WriteHeader(binaryWriter, resource);
            binaryWriter.Write(resource.Unknown1);
        }

        private static void WriteFontResource(BinaryWriter binaryWriter, SliFont resource)
        {
            WriteHeader(binaryWriter, resource);
            binaryWriter.WritePXString(resource.TextureName);
        }

        private static void WriteSkinResource(BinaryWriter binaryWriter, SliSkin resource)
        {
            WriteHeader(binaryWriter, resource);
            binaryWriter.WritePXString(resource.MeshName);
        }

        private static void WriteMorphMeshResource(BinaryWriter binaryWriter, SliMorph resource)
        {
            WriteHeader(binaryWriter, resource);
            binaryWriter.WritePXString(resource.MeshName);
            // The count is cast to uint. Each morph name is preceded by uint.MaxValue, the bytes
            // FF FF FF FF.
            binaryWriter.Write((uint)resource.MorphMeshes.Count);
            foreach (var morph in resource.MorphMeshes)
            {
                binaryWriter.Write(uint.MaxValue);
                binaryWriter.WritePXString(morph);
            }
        }

        private static void WriteCollisionResource(BinaryWriter binaryWriter, SliCollision resource)
        {
            // Collision entries carry nothing beyond the shared prefix.
            WriteHeader(binaryWriter, resource);
        }

        /// <summary>
        /// Common prefix of every record: ResourceType as an int, Index, UnknownHeaderValue, then
        /// Name, Filename and SourceName as PX strings.
        /// </summary>
        private static void WriteHeader(BinaryWriter binaryWriter, BaseSliResource resource)
        {
            binaryWriter.Write((int)resource.ResourceType);
            binaryWriter.Write(resource.Index);
            binaryWriter.Write(resource.UnknownHeaderValue);
            binaryWriter.WritePXString(resource.Name);
            binaryWriter.WritePXString(resource.Filename);
            binaryWriter.WritePXString(resource.SourceName);
        }

    }
}
