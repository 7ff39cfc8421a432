/*
 * Declares the two entry points that every archive extractor must implement.
 */
namespace SSO_Extract;

abstract class BaseExtractor
{   
    // The main function driven by the GUI.
    public abstract void ExtractFiles();
    public abstract void ExtractAndConvert();
}
