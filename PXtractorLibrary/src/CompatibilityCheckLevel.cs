namespace PXtractorLibrary;

/// <summary>
/// Check the project compatibility between the input game file and the current PXtractor version.
/// </summary>
public enum CompatibilityCheckLevel
{
    Strict, // Project compatibility: Slower and strict but handles every detail in every version.
    Loose, // Format compatibility only: Lax check, still halts the extraction for corrupted/wrong files.
    None // No compatibility check at all: Input data gets blindly trusted.
}
