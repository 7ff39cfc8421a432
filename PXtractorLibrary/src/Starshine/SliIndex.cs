/*
 * Holds the entries parsed from an index: SliIndex keeps them in one list, BaseSliResource carries
 * the header fields common to every entry, and each subclass sets its ResourceType in its
 * constructor and adds type-specific fields.
 */
namespace PXtractorLibrary.Starshine;

public class SliIndex
{
    /// <summary>
    /// Starts as an empty list, so a reader can append entries straight away and an index with no
    /// entries still has a non-null list.
    /// </summary>
    public List<BaseSliResource> Items { get; set; } = new List<BaseSliResource>();
}

public class BaseSliResource
{
    public string Name { get; set; }
    public string Filename { get; set; }
    public string SourceName { get; set; }
    public uint Index { get; set; }
    public uint UnknownHeaderValue { get; set; }
    public LegacyResourceType ResourceType { get; set; }
}

public class SliAnimation : BaseSliResource
{
    public SliAnimation()
    {
        ResourceType = LegacyResourceType.AnimationResource;
    }
    public uint Unknown1 { get; set; }
}

public class SliCollision : BaseSliResource
{
    public SliCollision()
    {
        ResourceType = LegacyResourceType.CollisionResource;
    }
}

public class SliFont : BaseSliResource
{
    public SliFont()
    {
        ResourceType = LegacyResourceType.FontResource;
    }
    public string TextureName { get; set; }
}
