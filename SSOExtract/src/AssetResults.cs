/*
 * Plain counters for one run, which extractors increment under a lock on the instance and the
 * exporter writes to the log.
 */
namespace SSO_Extract;

public class AssetResults
{
   public int TexturesConverted { get; set; }
   public int TexturesFailed { get; set; }
   public int MaterialsFailed { get; set; }
   public int ModelsConverted { get; set; }
   public int ModelsFailed { get; set; }
   public int TranslationsConverted { get; set; }
   public int TranslationsFailed { get; set; }
   public int AnimationsConverted { get; set; }
   public int AnimationsFailed { get; set; }
   public int CrunchedTexturesConverted { get; set; }
   public int CrunchedTexturesFailed { get; set; }
   
   public int ResourcesExtracted { get; set; }
   public int ResourcesFailed { get; set; }
}
