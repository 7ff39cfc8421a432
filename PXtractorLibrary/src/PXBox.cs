/*
 * Holds a min and a max corner vector, both zero unless given, used as bounds by mesh and submesh
 * resources.
 */
using System.Numerics;

namespace PXtractorLibrary
{
    public class PXBox
    {
        public PXBox() { }
        public PXBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public Vector3 Min
        {
            get;
            set;
        } = Vector3.Zero;

        public Vector3 Max
        {
            get;
            set;
        } = Vector3.Zero;
    }

}
