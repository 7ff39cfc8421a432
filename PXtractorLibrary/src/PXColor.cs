/*
 * Holds an RGBA color as four floats plus a Power value that the constructor does not set.
 */
using System.Numerics;

namespace PXtractorLibrary
{
    public class PXColor
    {
        public PXColor(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
        public float R
        {
            get; set;
        }
        public float G
        {
            get; set;
        }
        public float B
        {
            get; set;
        }
        public float A
        {
            get; set;
        }

        public float Power
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Each channel is multiplied by 255, truncated and printed as at least two hex digits:
            // (1, 0.5, 0, 1) gives "FF 7F 00 FF". Power is not included.
            return $"{(int)(R * 255):X2} {(int)(G * 255):X2} {(int)(B * 255):X2} {(int)(A * 255):X2}";
        }
    }
}
