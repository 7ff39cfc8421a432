/*
 * Maps uint resource type codes to named kinds; codes 6 and 9 have no member.
 */
namespace PXtractorLibrary.Starshine;

public enum LegacyResourceType : uint
{
    MeshResource = 0,
    SoundResource = 1,
    TextureResource = 2,
    MaterialResource = 3,
    AnimationResource = 4,
    FontResource = 5,
    SkinResource = 7,
    MorphMeshResource = 8,
    CollisionResource = 10
}
