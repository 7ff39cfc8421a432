/*
 * Finds every .csaheader archive in the source folder and either writes each packed entry to the
 * destination as raw bytes, or parses models, materials, textures and text tables and hands them
 * to converters. Both modes work through the shared controller: they poll its cancellation token,
 * increment its Results counters under a lock, and report through LogMessage and SendMessage. In
 * conversion mode every archive is loaded before any conversion starts. Texts are then written as
 * JSON, textures are converted, and meshes are converted last with the materials collected from
 * all archives. A failing entry or stage is logged and counted, and the run carries on.
 */
using PXtractorLibrary;
using System.Diagnostics;
using System.Windows.Forms;

namespace SSO_Extract
{
    /// <summary>
    /// Handles all .csaheader archives in the source folder, either saving their files as they are or converting
    /// the models, materials, textures and texts they hold.
    /// </summary>
    internal class ExtractorCsaV3 : BaseExtractor
    {
        /// <summary>
        /// Reference to the export controller for progress messages.
        /// </summary>
        private IExportController _mController;

        /// <summary>
        /// Creates a new extractor for CSA archives.
        /// </summary>
        public ExtractorCsaV3(IExportController controller)
        {
            // Every later member reads the folders, the cancellation token and the counters
            // through this reference.
            _mController = controller;
        }

        /// <summary>
        /// Dumps all files from the CSA archives in the source folder.
        /// </summary>
        public override void ExtractFiles()
        {
            // Create a timer to dump detailed progress.
            var stopwatch = new Stopwatch();
            // Scan the source folder for archives.
            foreach (var archivePath in Directory.EnumerateFiles(_mController.SourceFolder, "*.csaheader"))
            {
                // Checked once per archive, before its header is read. A cancel seen in the entry
                // loop only breaks that loop, and this check then ends the method at the next
                // archive.
                if (_mController.CancellationToken.IsCancellationRequested)
                    return;

                // Load the archive.
                _mController.LogMessage($"Scanning {archivePath}.");
                // The bare archive name is shown before loading so the status changes even if
                // loading is slow; the null-coalescing guards a null file name.
                _mController.SendMessage(Path.GetFileName(archivePath) ?? "", 1);
                var archive = LoadArchive(archivePath);
                // Restarted after loading, so the first throttled update waits 200 ms of saving
                // time and does not count the load.
                stopwatch.Restart();

                // The property pattern matches only when the archive, its collection and Items are
                // all non-null; otherwise the archive is skipped with no counter changed.
                if (archive is {ColdStorageFileInfoCollection.Items: not null})
                {
                    // Counts entries attempted, saved or failed, and is increased at the end of
                    // each iteration.
                    var progress = 0;

                    // Shows the starting count at once, for example "a.csaheader (0/120)".
                    _mController.SendMessage($"{Path.GetFileName(archivePath)} ({progress}/{archive.FileCount})", 1);
                    // Save each file we find, creating folders as needed.
                    foreach (var file in archive.ColdStorageFileInfoCollection.Items)
                    {
                        if (_mController.CancellationToken.IsCancellationRequested)
                            break;

                        // Throttles status messages to roughly five per second. If each save takes
                        // 1 ms, the count is refreshed about every 200 entries instead of on every
                        // entry.
                        if (stopwatch.Elapsed.TotalMilliseconds > 200)
                        {
                            // Every 0.2s (last save took longer), update the progress.
                            _mController.SendMessage($"{Path.GetFileName(archivePath)} ({progress}/{archive.FileCount})", 1);
                            stopwatch.Restart();

                        }

                        // A failure on one entry is caught here so the remaining entries of the
                        // archive still get saved.
                        try
                        {
                            // Create the file.
                            FileHelper.SaveToFile(file.Name, _mController.DestinationFolder, file.Data, _mController.FolderStructure);
                            // Every counter update in this class takes the same lock on the
                            // Results object.
                            lock (_mController.Results)
                                _mController.Results.ResourcesExtracted++;
                        }
                        catch (Exception ex)
                        {
                            // The full exception text, including its stack trace, goes to the log,
                            // and the entry counts as failed.
                            _mController.LogMessage($"Unhandled exception unpacking {file.Name} in {archivePath}.\n{ex}");
                            lock (_mController.Results)
                                _mController.Results.ResourcesFailed++;
                        }

                        progress++;
                    }
                }
            }
        }

        /// <summary>
        /// Loads every archive first, then runs three stages: texts, textures and models. Each
        /// stage has its own try/catch, so a failure in one stage shows an error box and the next
        /// stage still runs.
        /// </summary>
        public override void ExtractAndConvert()
        {
            var materialResources = new List<MaterialResource>();
            var textureResources = new List<TextureResource>();
            var meshResources = new List<MeshResource>();
            // Keyed by the entry name inside the archive, which later also forms the output path
            // of the JSON file.
            var textResources = new Dictionary<string, TextResource>();
            // Search all files, and sort them.
            foreach (var archivePath in Directory.EnumerateFiles(_mController.SourceFolder, "*.csaheader"))
            {
                // Uses break rather than return, so the conversion stages still run on whatever
                // was loaded before the cancel; each stage also receives the token.
                if (_mController.CancellationToken.IsCancellationRequested)
                    break;

                // Load the file as an archive, and load all the resources from it.
                _mController.LogMessage($"Loading {archivePath}.");
                _mController.SendMessage(Path.GetFileName(archivePath) ?? "", 1);
                // Each archive is read once, then scanned by four loaders that each keep only
                // their own extension.
                var archive = LoadArchive(archivePath);
                if (archive == null)
                    continue;
                meshResources.AddRange(LoadMeshesFromV3Archive(archive, archivePath));
                materialResources.AddRange(LoadMaterialsFromV3Archive(archive, archivePath));
                textureResources.AddRange(LoadTexturesFromV3Archive(archive, archivePath));
                // A text of the same name in a later archive replaces the earlier one, as both
                // would be written to the same file.
                foreach (var text in LoadTranslationsFromV3Archive(archive, archivePath))
                    textResources[text.Key] = text.Value;
            }

            // Marks the end of loading on the same status code that showed the archive names.
            _mController.SendMessage("Done!", 1);

            // Process the text extractions in our loaded text resources.
            try
            {
                // ConvertTranslations catches errors per entry, so this catch only sees failures
                // outside its per-entry handling.
                ConvertTranslations(textResources, _mController.CancellationToken);
            }
            catch (Exception ex)
            {
                _mController.LogMessage($"Unhandled error during text extraction.\n{ex}");
                // MessageBox.Show blocks the calling thread until the user closes it, and only
                // then does the texture stage start.
                MessageBox.Show("Unhandled error during text extraction.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _mController.SendMessage("", 4);
            }

            // Process our textures.
            try
            {
                // Textures are converted before the models are built.
                TextureConverter.ConvertTextures(textureResources, _mController, _mController.CancellationToken);
            }
            catch (Exception ex)
            {
                _mController.LogMessage($"Unhandled error during texture extraction.\n{ex}");
                MessageBox.Show("Unhandled error during texture extraction.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _mController.SendMessage("", 4);
            }

            _mController.SendMessage("Done!", 2);
            _mController.LogMessage($"Extracting models.");

            // Now extract all the models. This will call on the existing materials/textures/text collected earlier to create the models.
            try
            {
                // Receives the materials of every loaded archive, not only those from the archive
                // holding the mesh.
                MeshConverter.ConvertMeshes(meshResources, materialResources, _mController, _mController.CancellationToken);
            }
            catch (Exception ex)
            {
                _mController.LogMessage($"Unhandled error during model extraction.\n{ex}");
                MessageBox.Show("Unhandled error during model extraction.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _mController.SendMessage("", 4);
            }

            // Sent even after a cancel or a failed stage.
            _mController.SendMessage("Done!", 3);

        }

        /// <summary>
        /// Reads an archive with its data. An unreadable archive is logged and gives null, so the
        /// others are still handled.
        /// </summary>
        private ColdStorageArchiveV3? LoadArchive(string archivePath)
        {
            try
            {
                return ColdStorageArchiveV3Reader.FromFile(archivePath, true);
            }
            catch (Exception ex)
            {
                _mController.LogMessage($"Unhandled exception loading {archivePath}.\n{ex}");
                return null;
            }
        }

        /// <summary>
        /// Loads all language .text files from the given CSA.
        /// </summary>
        private Dictionary<string, TextResource> LoadTranslationsFromV3Archive(ColdStorageArchiveV3 archive, string archivePath)
        {
            // Keyed by entry name. The caller merges these into one dictionary across archives.
            var texts = new Dictionary<string, TextResource>();
            // Collect all text resources.
            if (archive.ColdStorageFileInfoCollection.Items != null)
                foreach (var file in archive.ColdStorageFileInfoCollection.Items)
                {
                    // Case-insensitive, so ".TEXT" entries are picked up too.
                    if (file.Name.EndsWith(".text", StringComparison.InvariantCultureIgnoreCase))
                    {
                        try
                        {
                            // A new reader is made for each entry. A null result and a thrown
                            // exception both count as a failed translation, but only the exception
                            // is logged with its stack trace.
                            var text = new TextResourceReader().FromMemory(file.Data);
                            if (text != null)
                                texts.Add(file.Name, text);
                            else
                            {
                                _mController.LogMessage($"Failed to read {file.Name} in {archivePath}.");
                                lock (_mController.Results)
                                    _mController.Results.TranslationsFailed++;
                            }
                        }
                        catch (Exception ex)
                        {
                            _mController.LogMessage($"Unhandled exception unpacking {file.Name} in {archivePath}.\n{ex}");
                            lock (_mController.Results)
                                _mController.Results.TranslationsFailed++;
                        }
                    }
                }
            return texts;
        }

        /// <summary>
        /// Loads all models from the archive.
        /// </summary>
        private List<MeshResource> LoadMeshesFromV3Archive(ColdStorageArchiveV3 archive, string archivePath)
        {
            // An archive with no .pme entries yields an empty list, which the caller's AddRange
            // accepts.
            var models = new List<MeshResource>();
            // Collect all mesh resources.
            if (archive.ColdStorageFileInfoCollection.Items != null)
                foreach (var file in archive.ColdStorageFileInfoCollection.Items)
                {
                    // Matched case-insensitively; every other extension is ignored by this loader.
                    if (file.Name.EndsWith(".pme", StringComparison.InvariantCultureIgnoreCase))
                    {
                        try
                        {
                            // Parsed with CompatibilityCheckLevel.Loose, the same level passed for
                            // materials and textures.
                            var model =
                                new MeshResourceReader().FromMemory(file.Data,
                                    CompatibilityCheckLevel.Loose);

                            if (model != null)
                                models.Add(model);
                            else
                            {
                                _mController.LogMessage($"Failed to read {file.Name} in {archivePath}.");
                                lock (_mController.Results)
                                    _mController.Results.ModelsFailed++;
                            }
                        }
                        catch (Exception ex)
                        {
                            _mController.LogMessage($"Unhandled exception unpacking {file.Name} in {archivePath}.\n{ex}");
                            lock (_mController.Results)
                                _mController.Results.ModelsFailed++;
                        }
                    }
                }
            // Only meshes that parsed are returned; the failures are already logged and counted.
            return models;
        }

        /// <summary>
        /// Returns all materials in a V3 archive.
        /// </summary>
        private List<MaterialResource> LoadMaterialsFromV3Archive(ColdStorageArchiveV3 archive, string archivePath)
        {
            var materials = new List<MaterialResource>();
            // Collect all material resources.
            if (archive.ColdStorageFileInfoCollection.Items != null)
                foreach (var file in archive.ColdStorageFileInfoCollection.Items)
                {
                    // Only .pmt entries are parsed here, matched case-insensitively.
                    if (file.Name.EndsWith(".pmt", StringComparison.InvariantCultureIgnoreCase))
                    {
                        try
                        {
                            var material =
                                new MaterialResourceReader().
                                    FromMemory(file.Data, CompatibilityCheckLevel.Loose);

                            // A null result is logged and counted as a failed material instead of
                            // being added.
                            if (material != null)
                                materials.Add(material);
                            else
                            {
                                _mController.LogMessage($"Failed to read {file.Name} in {archivePath}.");
                                lock (_mController.Results)
                                    _mController.Results.MaterialsFailed++;
                            }
                        }
                        catch (Exception ex)
                        {
                            _mController.LogMessage($"Unhandled exception unpacking {file.Name} in {archivePath}.\n{ex}");
                            lock (_mController.Results)
                                _mController.Results.MaterialsFailed++;
                        }
                    }
                }
            return materials;
        }

        /// <summary>
        /// Returns all textures in a V3 archive.
        /// </summary>
        private List<TextureResource> LoadTexturesFromV3Archive(ColdStorageArchiveV3 archive, string archivePath)
        {
            var textures = new List<TextureResource>();
            // Collect all texture resources.
            if (archive.ColdStorageFileInfoCollection.Items != null)
                foreach (var file in archive.ColdStorageFileInfoCollection.Items)
                {
                    // Only .pte entries are parsed here, matched case-insensitively.
                    if (file.Name.EndsWith(".pte", StringComparison.InvariantCultureIgnoreCase))
                    {
                        try
                        {
                            var texture =
                                new TextureResourceReader().
                                    FromMemory(file.Data, CompatibilityCheckLevel.Loose);

                            // A null result is logged and counted as a failed texture instead of
                            // being added.
                            if (texture != null)
                                textures.Add(texture);
                            else
                            {
                                _mController.LogMessage($"Failed to read {file.Name} in {archivePath}.");
                                lock (_mController.Results)
                                    _mController.Results.TexturesFailed++;
                            }
                        }
                        catch (Exception ex)
                        {
                            _mController.LogMessage($"Unhandled exception unpacking {file.Name} in {archivePath}.\n{ex}");
                            lock (_mController.Results)
                                _mController.Results.TexturesFailed++;
                        }
                    }
                }
            return textures;
        }

        /// <summary>
        /// Converts the given text resources.
        /// </summary>
        private void ConvertTranslations(Dictionary<string, TextResource> textResources, CancellationToken cancellationToken)
        {
            // Why not just write the text files raw? Because we can't really do anything with them that way.
            // we can convert them into JSON for everyone to enjoy and it doesn't take that long.
            _mController.LogMessage($"Extracting texts...");
            // Dictionary enumeration order is not guaranteed, so output files may be written in
            // any order.
            foreach (var pair in textResources)
            {
                // The outer try covers the logging before the path is built; save errors are
                // handled by the inner try.
                try
                {
                    // Checked per entry. Returning leaves the remaining entries neither written
                    // nor counted.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        _mController.LogMessage($"Cancelling text extraction.");
                        return;
                    }

                    // Logged before the save, so this line appears even if writing fails below.
                    _mController.LogMessage($"Extracted {pair.Value.Translations.Count} translations from {pair.Key}.");


                    // Modify text resource path for destination.
                    var saveFileName = Path.Combine(_mController.DestinationFolder, pair.Key);
                    // ChangeExtension replaces only the last extension. For example, key
                    // "lang/en.text" with destination "out" becomes "out/lang/en.json".
                    saveFileName = Path.ChangeExtension(saveFileName, "json");
                    try
                    {
                        // Path.Combine returns a rooted key unchanged, and ".." segments can climb
                        // upward. For example, key "../x.text" resolves outside "out", so the
                        // IOException is caught below and counted as a failure.
                        if (!IsInsideFolder(saveFileName, _mController.DestinationFolder))
                            throw new IOException($"Entry path '{pair.Key}' lies outside the destination folder.");

                        // Ensure the destination folder exists, then write the file.
                        if (!Directory.Exists(Path.GetDirectoryName(saveFileName)))
                            Directory.CreateDirectory(Path.GetDirectoryName(saveFileName) ?? "");

                        // The JSON is built only after the path check passes, so rejected entries
                        // cost no conversion.
                        var json = TextResourceConverter.ToJson(pair.Value);
                        // WriteAllText replaces any existing file with the same name.
                        File.WriteAllText(saveFileName, json);
                        lock (_mController.Results)
                            _mController.Results.TranslationsConverted++;
                    }
                    catch (Exception ex)
                    {
                        // Covers a rejected path, a failed directory creation, a failed JSON
                        // conversion and a failed write alike.
                        lock (_mController.Results)
                            _mController.Results.TranslationsFailed++;
                        _mController.LogMessage($"Failed to save extracted text from {pair.Key} to {saveFileName}.\n{ex}");
                    }
                }
                catch (Exception ex)
                {
                    // Reached only for errors outside the inner try, such as a failure while
                    // logging.
                    lock (_mController.Results)
                        _mController.Results.TranslationsFailed++;
                    _mController.LogMessage($"Unhandled exception processing '{pair.Key}'.\n{ex}");
                }
            }
        }

        /// <summary>
        /// Returns whether the given path resolves to a location within the given folder.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            // An empty folder is treated as the current directory; GetFullPath also collapses "."
            // and ".." segments.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator keeps sibling folders from matching. Without it, "C:\out"
            // would be a prefix of "C:\output\a.json".
            if (!Path.EndsInDirectorySeparator(basePath))
                basePath += Path.DirectorySeparatorChar;
            // Resolved the same way as the base, so both strings are compared in normalized form.
            var fullPath = Path.GetFullPath(path);
            // The comparison ignores case, so "C:\OUT\a.json" counts as inside "c:\out".
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
