/*
 * Parses an index blob into an SliIndex. FromMemory first checks a fixed 20-byte header of five
 * four-byte values: an int 7, the entry count, a float 1.0, and two zero ints. For each entry it
 * then reads a uint type tag and dispatches to a per-type reader. Each of these readers calls
 * ReadResourceHeader first for the shared fields and then reads its own tail. The format is read
 * strictly in sequence, with no offsets or lengths, so every reader must consume exactly its
 * entry's bytes for the next tag to line up.
 */
using BinaryReaderEx;


namespace PXtractorLibrary.Starshine;

public static class SliIndexReader
{
    /// <summary>
    /// Loads the whole file into memory and parses it with FromMemory.
    /// </summary>
    public static SliIndex FromFile(string filePath)
    {
        var data = File.ReadAllBytes(filePath);
        return FromMemory(data);
    }

    public static SliIndex FromMemory(byte[] blob)
    {
        var result = new SliIndex();

        using var dataFilestream = new MemoryStream(blob);
        using var dataFilereader = new BinaryReader(dataFilestream);

        dataFilereader.ReadInt32AndAssert(7);
        // Read as a signed int, so a zero or negative count skips the loop and returns an index
        // with no items.
        var numberOfResources = dataFilereader.ReadInt32();
        dataFilereader.ReadSingleAndAssert(1.0f);
        dataFilereader.ReadInt32AndAssert(0);
        dataFilereader.ReadInt32AndAssert(0);

        for (var i = 0; i < numberOfResources; i++)
        {
            // The cast accepts any uint, so a value that has no matching case reaches the default
            // branch instead of failing here.
            var resourceType = (LegacyResourceType)dataFilereader.ReadUInt32();

            try
            {

                switch (resourceType)
                {
                    case LegacyResourceType.MeshResource:
                        result.Items.Add(ReadMeshResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.SoundResource:
                        result.Items.Add(ReadSoundResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.TextureResource:
                        result.Items.Add(ReadTextureResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.MaterialResource:
                        result.Items.Add(ReadMaterialResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.AnimationResource:
                        result.Items.Add(ReadAnimationResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.FontResource:
                        result.Items.Add(ReadFontResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.SkinResource:
                        result.Items.Add(ReadSkinResourceHeader(dataFilereader));
                        break;
                    case LegacyResourceType.CollisionResource:
                        result.Items.Add((ReadCollisionResourceHeader(dataFilereader)));
                        break;
                    case LegacyResourceType.MorphMeshResource:
                        result.Items.Add(ReadMorphMeshResourceHeader(dataFilereader));
                        break;
                    // For an unknown type, only the shared header is consumed and nothing is added
                    // to Items; any type-specific bytes are left unread, so the next tag is
                    // probably read from the wrong position, as the message warns.
                    default:
                        var tmpHeader = new BaseSliResource();
                        ReadResourceHeader(dataFilereader, tmpHeader);
                        Console.WriteLine(
                            $"Unknown resource type. Program will most likely crash soon. {resourceType} 0x{tmpHeader.Index:X} 0x{tmpHeader.UnknownHeaderValue:X8} {i}/{numberOfResources} {tmpHeader.Name} {tmpHeader.Filename} {tmpHeader.SourceName}");
                        break;
                }
            }
            catch (Exception)
            {
                // Reports which type and which entry failed, then rethrows with throw; so the
                // original exception and its stack trace reach the caller.
                Console.WriteLine($"Unhandled exception while reading a {resourceType} at index {i}");
                throw;
            }
        }

        return result;
    }


    #region Index.dat parsing

    /// <summary>
    /// Shared prefix of every entry, read in this exact order: Index and UnknownHeaderValue as
    /// uints, then three PX strings for Name, Filename and SourceName.
    /// </summary>
    private static void ReadResourceHeader(BinaryReader dataFilereader, BaseSliResource resource)
    {
        resource.Index = dataFilereader.ReadUInt32();
        resource.UnknownHeaderValue = dataFilereader.ReadUInt32();
        resource.Name = dataFilereader.ReadPXString();
        resource.Filename = dataFilereader.ReadPXString();
        resource.SourceName = dataFilereader.ReadPXString();
    }

    private static SliSound ReadSoundResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliSound();
        ReadResourceHeader(dataFilereader, resource);
        // Unknown1 is checked against the listed values; Duration and Unknown2 are read as floats
        // with no expected values given.
        resource.Unknown1 = dataFilereader.ReadInt32AndAssert(0, 1, 2, 3, 131072, 131073);
        resource.Duration = dataFilereader.ReadSingleAndAssert();
        resource.Unknown2 = dataFilereader.ReadSingleAndAssert();
        return resource;
    }

    private static SliTexture ReadTextureResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliTexture();
        ReadResourceHeader(dataFilereader, resource);
        // Width, height and bit depth are each two-byte unsigned values.
        resource.TextureWidth = dataFilereader.ReadUInt16();
        resource.TextureHeight = dataFilereader.ReadUInt16();
        resource.TextureBitDepth = dataFilereader.ReadUInt16();
        resource.Unknown1 = dataFilereader.ReadUint16AndAssert(256, 257, 512, 513, 768, 769, 1024, 1025);
        return resource;
    }

    private static SliMaterial ReadMaterialResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliMaterial();
        ReadResourceHeader(dataFilereader, resource);
        // Only some of the allowed flag values carry a color block: 136 reads four colors and a
        // power, while 137 is not in the switch below and goes straight to Unknown1.
        resource.MaterialFlags = dataFilereader.ReadInt32AndAssert(136, 137, 138, 140, 168, 169, 170, 200, 201, 202, 212,
            214, 216, 217, 218, 220, 232, 233, 234, 238, 425, 457, 473, 4296, 4297, 4313, 4329);

        switch (resource.MaterialFlags)
        {
            case 136:
            case 138:
            case 140:
            case 168:
            case 170:
            case 200:
            case 202:
            case 212:
            case 214:
            case 216:
            case 218:
            case 220:
            case 232:
            case 234:
            case 238:
            case 4296:

                resource.DiffuseColor = dataFilereader.ReadPXColorRGBA();
                resource.AmbientColor = dataFilereader.ReadPXColorRGBA();
                resource.SpecularColor = dataFilereader.ReadPXColorRGBA();
                resource.EmissiveColor = dataFilereader.ReadPXColorRGBA();
                resource.Power = dataFilereader.ReadSingleAndAssert();
                break;
        }

        resource.Unknown1 = dataFilereader.ReadInt32AndAssert(0, 1, 4, 5, 6, 7, 8);
        resource.Unknown2 = dataFilereader.ReadInt32AndAssert(0, 65537, 1048592, 16777217, 131074, 2097184,
            4194368, 262148, 524296, 8388608);
        resource.Unknown3 = dataFilereader.ReadInt32AndAssert(0, 1, 2);

        // Read as a signed count; each texture name follows as a PX string and is appended in
        // order.
        resource.TextureCount = dataFilereader.ReadInt32();
        for (var i = 0; i < resource.TextureCount; i++)
            resource.TextureResourceNames.Add(dataFilereader.ReadPXString());

        return resource;
    }

    private static SliAnimation ReadAnimationResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliAnimation();
        ReadResourceHeader(dataFilereader, resource);
        // An animation entry adds a single uint after the shared header.
        resource.Unknown1 = dataFilereader.ReadUInt32();

        return resource;
    }

    private static SliFont ReadFontResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliFont();
        ReadResourceHeader(dataFilereader, resource);
        // A font entry adds one PX string, the name of its texture.
        resource.TextureName = dataFilereader.ReadPXString();

        return resource;
    }
    private static SliSkin ReadSkinResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliSkin();
        ReadResourceHeader(dataFilereader, resource);

        // Skin and morph entries both name a mesh right after the shared header.
        resource.MeshName = dataFilereader.ReadPXString();

        return resource;
    }
    private static SliMorph ReadMorphMeshResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliMorph();
        ReadResourceHeader(dataFilereader, resource);

        resource.MeshName = dataFilereader.ReadPXString();
        var count = dataFilereader.ReadUInt32();

        for (var i = 0; i < count; i++)
        {
            // Each morph name is preceded by a four-byte marker that is checked to equal
            // 0xFFFFFFFF before the name is read.
            dataFilereader.ReadUInt32AndAssert(0xFFFFFFFF);
            resource.MorphMeshes.Add(dataFilereader.ReadPXString());
        }
        return resource;
    }
    private static SliCollision ReadCollisionResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliCollision();
        // A collision entry has nothing beyond the shared header.
        ReadResourceHeader(dataFilereader, resource);
        return resource;
    }
    private static SliMesh ReadMeshResourceHeader(BinaryReader dataFilereader)
    {
        var resource = new SliMesh();
        ReadResourceHeader(dataFilereader, resource);
        // Each sub-mesh is read in a fixed field order; C# object initializers run in textual
        // order, so reordering the lines below would change which bytes each field gets: two
        // strings, a sphere, a box, an int checked for 0 or 256, then the light map string.
        var count = dataFilereader.ReadUInt32();

        for (var i = 0; i < count; i++)
        {
            var subMesh = new SliSubMesh
            {
                SomethingMaterialRelated = dataFilereader.ReadPXString(),
                MaterialName = dataFilereader.ReadPXString(),
                Sphere = dataFilereader.ReadPXSphere(),
                Box = dataFilereader.ReadPXBox(),
                Unknown1 = dataFilereader.ReadInt32AndAssert(0, 256),
                LightMap = dataFilereader.ReadPXString(),
            };


            resource.SubMeshes.Add(subMesh);
        }

        return resource;
    }
    #endregion
}
