/*
 * Defines vertex layouts as classes that combine a position (Vector3, or Vector4 in the 2D
 * layouts) with optional normals, tangents and binormals, a d or s integer field, one or two UV
 * pairs, and skin blend data. Classes deriving from Base3dVertex expose public fields and have a
 * constructor that stores each argument in the field of the same name, without checking it. The
 * classes that do not derive from it have only private fields and no constructor or accessor, so
 * nothing outside them can set or read those values. Base3dVertex adds no members, so it works
 * only as a common type for holding different public layouts together.
 */
using System.Numerics;

namespace PXtractorLibrary
{
    /// <summary>
    /// Has no members and a protected constructor, so it cannot be created on its own; it exists
    /// only so the public layouts below share one base type.
    /// </summary>
    public abstract class Base3dVertex
    {
        protected Base3dVertex()
        {
        }
    }

    /// <summary>
    /// Like the other non-derived layouts, it has private fields with no way to set them, so every
    /// instance keeps default values; note that the 2D layouts store d as ushort, while the public
    /// 3D layouts use uint.
    /// </summary>
    public class PX_VERTEX_2D_VD
    {
        private Vector4 v;
        private ushort d;
    }

    public class PX_VERTEX_2D_VDUV
    {
        private Vector4 v;
        private ushort d;
        private float tu;
        private float tv;
    }

    public class PX_VERTEX_2D_VDUV2
    {
        private Vector4 v;
        private ushort d;
        private float tu;
        private float tv;
        private float tu2;
        private float tv2;
    }

    public class PX_VERTEX_VD
    {
        private Vector3 v;
        private ushort d;
    }

    /// <summary>
    /// All public layouts follow this pattern: fields are public, and the constructor copies each
    /// argument as given, with no range or normalization checks.
    /// </summary>
    public class PX_VERTEX_VDUV : Base3dVertex
    {
        public Vector3 v;
        public uint d;
        public float tu;
        public float tv;

        public PX_VERTEX_VDUV(Vector3 v, uint d, float tu, float tv)
        {
            this.v = v;
            this.d = d;
            this.tu = tu;
            this.tv = tv;
        }
    }

    public class PX_VERTEX_VN
    {
        private Vector3 v;
        private Vector3 n;
    }

    public class PX_VERTEX_VND : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public uint d;

        public PX_VERTEX_VND(Vector3 v, Vector3 n, uint d)
        {
            this.v = v;
            this.n = n;
            this.d = d;
        }
    }

    public class PX_VERTEX_VDUV2 : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public uint d;
        public float tu;
        public float tv;
        public float tu2;
        public float tv2;

        public PX_VERTEX_VDUV2(Vector3 v, uint d, float tu, float tv, float tu2, float tv2)
        {
            this.v = v;
            this.d = d;
            this.tu = tu;
            this.tv = tv;
            this.tu2 = tu2;
            this.tv2 = tv2;
        }
    }

    public class PX_VERTEX_VNDUV : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public uint d;
        public float tu;
        public float tv;

        public PX_VERTEX_VNDUV(Vector3 v, Vector3 n, uint d, float tu, float tv)
        {
            this.v = v;
            this.n = n;
            this.d = d;
            this.tu = tu;
            this.tv = tv;
        }
    }

    public class PX_VERTEX_VNDUV2 : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public uint d;
        public float tu;
        public float tv;
        public float tu2;
        public float tv2;

        public PX_VERTEX_VNDUV2(Vector3 v, Vector3 n, uint d, float tu, float tv, float tu2, float tv2)
        {
            this.v = v;
            this.n = n;
            this.d = d;
            this.tu = tu;
            this.tv = tv;
            this.tu2 = tu2;
            this.tv2 = tv2;
        }
    }

    /// <summary>
    /// Private-only layout that also carries tangent t and binormal b vectors; as with the other
    /// private layouts, nothing can populate it.
    /// </summary>
    public class PX_VERTEX_VNTBDUV
    {
        private Vector3 v;
        private Vector3 n;
        private Vector3 t;
        private Vector3 b;
        private ushort d;
        private float tu;
        private float tv;
    }

    public class PX_VERTEX_VNTBUV
    {
        private Vector3 v;
        private Vector3 n;
        private Vector3 t;
        private Vector3 b;
        private float tu;
        private float tv;
    }

    public class PX_VERTEX_VNTBUV2
    {
        private Vector3 v;
        private Vector3 n;
        private Vector3 t;
        private Vector3 b;
        private float tu;
        private float tv;
        private float tu2;
        private float tv2;
    }

    public class PX_VERTEX_VNTUV
    {
        private Vector3 v;
        private Vector3 n;
        private Vector3 t;
        private float tu;
        private float tv;
    }

    public class PX_VERTEX_VNUV : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public float tu;
        public float tv;

        public PX_VERTEX_VNUV(Vector3 v, Vector3 n, float tu, float tv)
        {
            this.v = v;
            this.n = n;
            this.tu = tu;
            this.tv = tv;
        }
    }

    public class PX_VERTEX_VNUV2 : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public float tu;
        public float tv;
        public float tu2;
        public float tv2;

        public PX_VERTEX_VNUV2(Vector3 v, Vector3 n, float tu, float tv, float tu2, float tv2)
        {
            this.v = v;
            this.n = n;
            this.tu = tu;
            this.tv = tv;
            this.tu2 = tu2;
            this.tv2 = tv2;
        }
    }

    public class PX_VERTEX_VUV : Base3dVertex
    {
        public Vector3 v;
        public float tu;
        public float tv;

        public PX_VERTEX_VUV(Vector3 v, float tu, float tv)
        {
            this.v = v;
            this.tu = tu;
            this.tv = tv;
        }
    }

    /// <summary>
    /// Only this public layout carries a second integer field, s, stored next to d.
    /// </summary>
    public class PX_VERTEX_VNDSUV : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public uint d;
        public uint s;
        public float tu;
        public float tv;

        public PX_VERTEX_VNDSUV(Vector3 v, Vector3 n, uint d, uint s, float tu, float tv)
        {
            this.v = v;
            this.n = n;
            this.d = d;
            this.s = s;
            this.tu = tu;
            this.tv = tv;
        }
    }

    public class PX_VERTEX_VUV2 : Base3dVertex
    {
        public Vector3 v;
        public float tu;
        public float tv;
        public float tu2;
        public float tv2;

        public PX_VERTEX_VUV2(Vector3 v, float tu, float tv, float tu2, float tv2)
        {
            this.v = v;
            this.tu = tu;
            this.tv = tv;
            this.tu2 = tu2;
            this.tv2 = tv2;
        }
    }

    /// <summary>
    /// Each instance allocates its own four-entry blend and matrixIndex arrays.
    /// </summary>
    public class PX_VERTEX_SKININFO
    {
        private float[] blend = new float[4];
        private byte[] matrixIndex = new byte[4];
    }

    public class PX_VERTEX_VNTBUV_SKIN
    {
        private Vector3 v;
        private Vector3 n;
        private Vector3 t;
        private Vector3 b;
        private float tu;
        private float tv;
        private float[] blend = new float[4];
        private byte[] matrixIndex = new byte[4];
    }

    public class PX_VERTEX_VNUV_SKIN : Base3dVertex
    {
        public Vector3 v;
        public Vector3 n;
        public float tu;
        public float tv;
        /// <summary>
        /// These four-entry arrays are replaced in the constructor, so after construction the
        /// fields refer to the caller's own arrays, of whatever length the caller passed, and later
        /// changes by the caller show through.
        /// </summary>
        public float[] blend = new float[4];
        public byte[] matrixIndex = new byte[4];

        /// <summary>
        /// The parameter order differs from the field order: blend and matrixIndex come before tu
        /// and tv.
        /// </summary>
        public PX_VERTEX_VNUV_SKIN(Vector3 v, Vector3 n, float[] blend, byte[] matrixIndex, float tu, float tv)
        {
            this.v = v;
            this.n = n;
            this.tu = tu;
            this.tv = tv;
            this.blend = blend;
            this.matrixIndex = matrixIndex;
        }
    }
}
