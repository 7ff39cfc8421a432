/*
 * Holds the per-run success and failure counters. Conversion tasks increment them while holding a
 * lock on the AssetResults instance itself.
 */
using PXtractorLibrary;

namespace SSO_Extract
{
    public class AssetResults
    {
        public int TexturesConverted;
        public int TexturesFailed;
        public int ModelsConverted;
        public int ModelsFailed;
        public int AnimationsConverted;
        public int AnimationsFailed;
        public int CrunchedTexturesConverted;
        public int CrunchedTexturesFailed;
    }
}
