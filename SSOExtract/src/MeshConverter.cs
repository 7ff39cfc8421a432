/*
 * Converts game meshes to FBX files in parallel with Assimp, one task per mesh, and blocks until
 * every task has finished. Before any task starts, it builds a shared dictionary of the materials
 * the meshes actually use, keyed by lowercase name, and the tasks only read from it. Each task
 * checks for cancellation, rejects save paths that leave the destination folder, builds a scene
 * from the mesh and its materials, and writes the exported bytes. All tasks add to the
 * controller's shared Results counters under a lock on that object, while the calling thread polls
 * those counters to send progress.
 */
using Assimp;
using PXtractorLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SSO_Extract
{
    internal class MeshConverter
    {
        /// <summary>
        /// Returns only after every scheduled task has completed. The counters are added to and
        /// never reset, so a progress text such as "12/40" counts from whatever Results already
        /// holds.
        /// </summary>
        public static void ConvertMeshes(List<MeshResource> meshResources,
                                        List<MaterialResource> materialResources,
                                        IExportController controller,
                                        CancellationToken cancellationToken)
        {
            controller.SendMessage($"{controller.Results.ModelsConverted + controller.Results.ModelsFailed}/{meshResources.Count}", 3);
            List<Task> convertTasks = new();

            // Keys are lowercase material names. A name that matches no material resource gets no
            // entry, so it is left out of every mesh's material list.
            var usedMaterials = new Dictionary<string, MaterialResource>();

            foreach (var meshResource in meshResources)
            {
                foreach (var materialName in meshResource.SubMeshes.Select(e => e.MaterialName.ToLower()).Distinct().ToList())
                {
                    if (!usedMaterials.ContainsKey(materialName))
                    {
                        // Matching ignores case. If two material resources share a name up to
                        // case, SingleOrDefault throws and the method exits before any conversion
                        // task is scheduled.
                        var m = materialResources.SingleOrDefault(e => string.Equals(e.ResourceName, materialName, StringComparison.OrdinalIgnoreCase));
                        if (m != null)
                            usedMaterials.Add(materialName, m);
                    }
                }
            }

            controller.LogMessage($"Found {meshResources.Count} models.");
            controller.LogMessage($"Found {materialResources.Count} materials.");
            controller.LogMessage($"Found {usedMaterials.Count} used materials.");

            // Used only for the log line below. Names are lowered, so "Rock" and "rock" count
            // once.
            var textureNames = new HashSet<string>();
            foreach (var x in usedMaterials)
            {
                foreach (var textureName in x.Value.TextureResourceNames)
                {
                    textureNames.Add(textureName.ToLower());
                }
            }
            controller.LogMessage($"Found {textureNames.Count} used textures.");

            foreach (MeshResource meshResource in meshResources)
            {
                // Computed per mesh outside the lambda, so each task captures its own path. For
                // destination "out" and name "props/crate", the file becomes
                // "out/props/crate.fbx".
                var blobSavePath = Path.Combine(controller.DestinationFolder, meshResource.ResourceName);

                // Stops scheduling new tasks once cancelled. Tasks already queued see the token at
                // their own check inside the lambda.
                if (cancellationToken.IsCancellationRequested)
                    break;

                // Because the token is passed here, a task cancelled before it starts never runs
                // its body, ends as Canceled and adds nothing to Results.
                convertTasks.Add(Task.Run(() =>
                {
                    try
                    {
                        // A task that starts after cancellation still counts its mesh as failed,
                        // so the mesh appears in the progress count.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            controller.LogMessage($"Cancelling mesh conversion task {Environment.CurrentManagedThreadId}.");
                            lock (controller.Results)
                            {
                                controller.Results.ModelsFailed++;
                            }
                            return;
                        }

                        // Rejects names such as "../x" that would write outside the destination.
                        // The exception is counted as a failed model by the catch below.
                        if (!IsInsideFolder(controller.DestinationFolder, blobSavePath))
                            throw new IOException($"Model name '{meshResource.ResourceName}' resolves to a path outside the destination folder.");

                        // Empty material names are dropped, and names missing from usedMaterials
                        // are skipped, so the scene receives only materials that were found.
                        var materialNames = meshResource.SubMeshes.Select(e => e.MaterialName.ToLower()).Distinct().Where(e => !string.IsNullOrEmpty(e)).ToList();
                        var materials = new List<MaterialResource>();

                        foreach (string materialName in materialNames)
                        {
                            if (usedMaterials.TryGetValue(materialName, out MaterialResource? material))
                            {
                                materials.Add(material);
                            }
                        }
                        var scene = MeshResourceConverter.ToAssimpScene(meshResource, materials, string.Empty, ".dds");

                        using var assimpContext = new AssimpContext();

                        // Single throws if Assimp lists no "fbx" export format, and the catch
                        // turns that into a failed model.
                        var formatDescription = assimpContext.GetSupportedExportFormats().Single(e => e.FormatId == "fbx");
                        // The flags are applied to the scene during export: it is switched to
                        // left-handed coordinates and texture V coordinates are flipped.
                        var blob = assimpContext.ExportToBlob(scene, formatDescription.FormatId, PostProcessSteps.MakeLeftHanded | PostProcessSteps.FlipUVs);

                        if (blob != null)
                        {
                            // FileExtension has no leading dot, so the separator is added here.
                            Directory.CreateDirectory(Path.GetDirectoryName(blobSavePath)!);
                            File.WriteAllBytes($"{blobSavePath}.{formatDescription.FileExtension}", blob.Data);
                            controller.LogMessage($"Converted model {meshResource.ResourceName}");
                            lock (controller.Results)
                            {
                                controller.Results.ModelsConverted++;
                            }
                        }
                        else
                        {
                            controller.LogMessage($"Failed to convert model {meshResource.ResourceName}");
                            lock (controller.Results)
                            {
                                controller.Results.ModelsFailed++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        controller.LogMessage($"Unhandled error during model export.\n{e}");
                        lock (controller.Results)
                        {
                            controller.Results.ModelsFailed++;
                        }
                    }
                }, cancellationToken));
            }

            // Blocks the calling thread, re-sending the converted-plus-failed count for step 3
            // every 500 ms until every task has finished.
            while (convertTasks.Any(e => !e.IsCompleted))
            {
                controller.SendMessage($"{controller.Results.ModelsConverted + controller.Results.ModelsFailed}/{meshResources.Count}", 3);
                Thread.Sleep(500);
            }

            controller.LogMessage($"All mesh conversion tasks has completed. {convertTasks.Count(e => e.Status == TaskStatus.RanToCompletion)} ran to completion, {convertTasks.Count(e => e.Status == TaskStatus.Faulted)} faulted and {convertTasks.Count(e => e.Status == TaskStatus.Canceled)} was cancelled.");

            convertTasks.Clear();
        }

        /// <summary>
        /// Resolves both paths, including any ".." parts, and takes one relative to the other. For
        /// example, folder "C:\out" with path "C:\out\..\x.fbx" gives "..\x.fbx" and is rejected,
        /// and a path on another drive comes back rooted and is rejected too.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // An empty folder means the current directory.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            var relative = Path.GetRelativePath(basePath, Path.GetFullPath(path));
            return relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }
    }
}
