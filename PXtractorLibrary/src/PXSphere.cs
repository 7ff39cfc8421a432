/*
 * Holds a center position and radius, both zero unless given, used as the bounding sphere of
 * meshes and submeshes.
 */
using System.Numerics;

namespace PXtractorLibrary
{
    public class PXSphere
    {
        public PXSphere() { }
        public PXSphere(Vector3 position, float radius)
        {
            Position = position;
            Radius = radius;
        }
        public Vector3 Position
        {
            get;
            set;
        } = Vector3.Zero;

        public float Radius
        {
            get; set;
        }
    }

}
