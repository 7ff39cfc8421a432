/*
 * Extracts games of the older engine, whose resources are listed in .sli indexes. The raw path
 * writes every indexed resource file through FileHelper; the converting path saves the textures as
 * .tga files and reads each mesh with SliMeshReader, then exports it with its materials to FBX
 * through SliMeshConverter. Counts go to the controller's shared Results under a lock, and steps
 * 1 to 3 are reported as ExtractorCsaV3 does. This class reads the indexes and files from the
 * source folder; ExtractorSliCsaV1 reads them from data.csa.
 */
using Assimp;
using PXtractorLibrary.Starshine;
using System.Diagnostics;

namespace SSO_Extract;

internal class ExtractorSliFolder : BaseExtractor
{
    protected readonly IExportController _controller;

    public ExtractorSliFolder(IExportController controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// Names of the .sli indexes to extract.
    /// </summary>
    protected virtual IEnumerable<string> IndexNames()
    {
        return Directory.EnumerateFiles(_controller.SourceFolder, "*.sli").Select(Path.GetFileName);
    }

    /// <summary>
    /// The bytes of an index or of a resource file it names.
    /// </summary>
    protected virtual byte[] ReadFile(string name)
    {
        return File.ReadAllBytes(Path.Combine(_controller.SourceFolder, name));
    }

    private IEnumerable<(string IndexName, SliIndex Index)> ReadIndexes()
    {
        foreach (var indexName in IndexNames())
        {
            _controller.LogMessage($"Scanning {indexName}.");
            _controller.SendMessage(indexName, 1);
            yield return (indexName, SliIndexReader.FromMemory(ReadFile(indexName)));
        }
    }

    public override void ExtractFiles()
    {
        var stopwatch = Stopwatch.StartNew();
        foreach (var (indexName, index) in ReadIndexes())
        {
            var progress = 0;
            foreach (var item in index.Items)
            {
                if (_controller.CancellationToken.IsCancellationRequested)
                    return;

                if (stopwatch.Elapsed.TotalMilliseconds > 200)
                {
                    _controller.SendMessage($"{indexName} ({progress}/{index.Items.Count})", 1);
                    stopwatch.Restart();
                }

                try
                {
                    FileHelper.SaveToFile(item.Filename, _controller.DestinationFolder, ReadFile(item.Filename), _controller.FolderStructure, item.SourceName);
                    lock (_controller.Results)
                        _controller.Results.ResourcesExtracted++;
                }
                catch (Exception ex)
                {
                    _controller.LogMessage($"Unhandled exception unpacking {item.Filename} in {indexName}.\n{ex}");
                    lock (_controller.Results)
                        _controller.Results.ResourcesFailed++;
                }

                progress++;
            }
        }
    }

    public override void ExtractAndConvert()
    {
        var items = new List<BaseSliResource>();
        foreach (var (_, index) in ReadIndexes())
        {
            if (_controller.CancellationToken.IsCancellationRequested)
                break;
            items.AddRange(index.Items);
        }
        _controller.SendMessage("Done!", 1);

        var textures = items.OfType<SliTexture>().ToList();
        foreach (var texture in textures)
        {
            if (_controller.CancellationToken.IsCancellationRequested)
                break;
            _controller.SendMessage($"{_controller.Results.TexturesConverted + _controller.Results.TexturesFailed}/{textures.Count}", 2);
            Convert(texture, () => FileHelper.SaveToFile($"{texture.Name}.tga", _controller.DestinationFolder, ReadFile(texture.Filename), FolderStructure.None),
                results => results.TexturesConverted++, results => results.TexturesFailed++);
        }
        _controller.SendMessage("Done!", 2);

        var materials = items.OfType<SliMaterial>().ToList();
        var meshes = items.OfType<SliMesh>().ToList();
        foreach (var mesh in meshes)
        {
            if (_controller.CancellationToken.IsCancellationRequested)
                break;
            _controller.SendMessage($"{_controller.Results.ModelsConverted + _controller.Results.ModelsFailed}/{meshes.Count}", 3);
            Convert(mesh, () =>
            {
                new SliMeshReader().FromMemory(mesh, ReadFile(mesh.Filename));
                var materialNames = mesh.SubMeshes.Select(e => e.MaterialName).Where(e => !string.IsNullOrEmpty(e)).Distinct(StringComparer.OrdinalIgnoreCase);
                var meshMaterials = materials.Where(m => materialNames.Contains(m.Name, StringComparer.OrdinalIgnoreCase)).ToList();
                var scene = SliMeshConverter.ToAssimpScene(mesh, meshMaterials, string.Empty);
                using var context = new AssimpContext();
                var blob = context.ExportToBlob(scene, "fbx", PostProcessSteps.MakeLeftHanded | PostProcessSteps.FlipUVs);
                FileHelper.SaveToFile($"{mesh.Name}.fbx", _controller.DestinationFolder, blob.Data, FolderStructure.None);
            }, results => results.ModelsConverted++, results => results.ModelsFailed++);
        }
        _controller.SendMessage("Done!", 3);
    }

    /// <summary>
    /// Runs one conversion and counts it as converted, or logs and counts it as failed.
    /// </summary>
    private void Convert(BaseSliResource resource, Action convert, Action<AssetResults> converted, Action<AssetResults> failed)
    {
        try
        {
            convert();
            _controller.LogMessage($"Converted {resource.Name}.");
            lock (_controller.Results)
                converted(_controller.Results);
        }
        catch (Exception ex)
        {
            _controller.LogMessage($"Failed to convert {resource.Name} from {resource.Filename}.\n{ex}");
            lock (_controller.Results)
                failed(_controller.Results);
        }
    }
}
