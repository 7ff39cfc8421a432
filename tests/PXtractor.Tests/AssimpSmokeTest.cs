using Assimp;
using Xunit;
public class Smoke { [Fact] public void Loads() { var c = new AssimpContext(); Assert.Contains(c.GetSupportedExportFormats(), f => f.FormatId == "fbx"); } }
