/*
 * Describes vertex layouts as bit masks: Vertex_Components gives one bit per vertex attribute, and
 * each Vertex_Format member ORs those bits into a named layout. A layout is tested for an
 * attribute by AND-ing it with that component bit, and two layouts match only when their masks are
 * equal. Every layout except the 2D one contains the XYZ position bit.
 */
namespace PXtractorLibrary;

/// <summary>
/// Each member is a fixed combination cast to int. For example, PX_VERTEX_VNUV is XYZ 2 | NORMAL 16
/// | TEX1 256 = 274, and all listed combinations give distinct values.
/// </summary>
[Flags]
public enum Vertex_Format
{
    PX_VERTEX_VND = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                  | Vertex_Components.PX_VF_DIFFUSE),
    PX_VERTEX_VUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_TEX1),
    PX_VERTEX_VNUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                   | Vertex_Components.PX_VF_TEX1),
    PX_VERTEX_VUV2 = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_TEX2),
    PX_VERTEX_VNUV2 = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                    | Vertex_Components.PX_VF_TEX2),
    PX_VERTEX_VDUV2 = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_DIFFUSE
                    | Vertex_Components.PX_VF_TEX2),
    PX_VERTEX_VDUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_TEX1),
    PX_VERTEX_VNDUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                    | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_TEX1),
    PX_VERTEX_VNDSUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                     | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_SPECULAR
                     | Vertex_Components.PX_VF_TEX1),
    PX_VERTEX_VNTBUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                     | Vertex_Components.PX_VF_TEX1 | Vertex_Components.PX_VF_BINORMAL
                     | Vertex_Components.PX_VF_TANGENT),
    PX_VERTEX_VNTBDUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                      | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_TEX1
                      | Vertex_Components.PX_VF_BINORMAL | Vertex_Components.PX_VF_TANGENT),
    PX_VERTEX_VNTBUV2 = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                      | Vertex_Components.PX_VF_TEX2
                      | Vertex_Components.PX_VF_BINORMAL | Vertex_Components.PX_VF_TANGENT),
    /// <summary>
    /// This layout sets TANGENT without BINORMAL, so the two bits must be tested separately rather
    /// than as a pair.
    /// </summary>
    PX_VERTEX_VNTUV = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                    | Vertex_Components.PX_VF_TEX1 | Vertex_Components.PX_VF_TANGENT),
    PX_VERTEX_VNDUV2 = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                     | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_TEX2),
    PX_VERTEX_VN = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL),
    PX_VERTEX_VD = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_DIFFUSE),
    PX_VERTEX_VNUVSKIN = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                       | Vertex_Components.PX_VF_TEX1
                       | Vertex_Components.PX_VF_SKININFO),
    PX_VERTEX_VNTBUVSKIN = (int)(Vertex_Components.PX_VF_XYZ | Vertex_Components.PX_VF_NORMAL
                         | Vertex_Components.PX_VF_TEX1
                         | Vertex_Components.PX_VF_BINORMAL | Vertex_Components.PX_VF_TANGENT
                         | Vertex_Components.PX_VF_SKININFO),
    /// <summary>
    /// This layout uses the XYZRHW position bit instead of XYZ, so a test for PX_VF_XYZ is false
    /// for it.
    /// </summary>
    PX_VERTEX_2D_VDUV = (int)(Vertex_Components.PX_VF_XYZRHW | Vertex_Components.PX_VF_DIFFUSE | Vertex_Components.PX_VF_TEX1)
}

/// <summary>
/// Bits 0 and 3 are never assigned, and no Vertex_Format member uses PSIZE, TEX3 or TEX4.
/// </summary>
[Flags]
public enum Vertex_Components
{
    PX_VF_XYZ = 1 << 1,
    PX_VF_XYZRHW = 1 << 2,
    PX_VF_NORMAL = 1 << 4,
    PX_VF_PSIZE = 1 << 5,
    PX_VF_DIFFUSE = 1 << 6,
    PX_VF_SPECULAR = 1 << 7,
    /// <summary>
    /// TEX0 is zero, so OR-ing it changes no mask and (mask &amp; PX_VF_TEX0) != 0 is never true,
    /// while Enum.HasFlag with it always returns true.
    /// </summary>
    PX_VF_TEX0 = 0,
    PX_VF_TEX1 = 1 << 8,
    PX_VF_TEX2 = 1 << 9,
    PX_VF_TEX3 = 1 << 10,
    PX_VF_TEX4 = 1 << 11,
    PX_VF_TANGENT = 1 << 12,
    PX_VF_BINORMAL = 1 << 13,
    PX_VF_SKININFO = 1 << 14
}
