/*
 * Saves texture resources into the destination folder one by one on the calling thread, and hands
 * quality-priority textures to an external crunch process running in a background task. Every
 * texture ends as one increment of TexturesConverted or TexturesFailed in the controller's shared
 * Results, taken under a lock on that object because background tasks update it too. Progress for
 * step 2 is sent at most every 200 ms during the save loop, then every 500 ms while decrunch tasks
 * remain, and "Done!" is sent once all of them have finished.
 */
using PXtractorLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SSO_Extract
{
    internal class TextureConverter
    {
        /// <summary>
        /// This method converts texture resources in parallel by launching concurrent tasks.
        /// All threads complete before method has completed.
        /// </summary>
        public static void ConvertTextures(List<TextureResource> textureResources, IExportController controller, CancellationToken cancellationToken)
        {
            // Holds only the decrunch tasks, since plain saves finish inline.
            List<Task> extractAndConvertTasks = new();
            var sw = new Stopwatch();
            sw.Restart();
            controller.LogMessage("Extracting textures...");
            controller.SendMessage($"{controller.Results.TexturesConverted + controller.Results.TexturesFailed}/{textureResources.Count}", 2);
            foreach (var textureResource in textureResources)
            {
                try
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        controller.LogMessage("Cancelling texture extraction.");
                        break;
                    }
                    // Limits progress messages to at most one per 200 ms of saving.
                    if (sw.Elapsed.TotalMilliseconds > 200)
                    {
                        controller.SendMessage($"{controller.Results.TexturesConverted + controller.Results.TexturesFailed}/{textureResources.Count}", 2);
                        sw.Restart();
                    }

                    controller.LogMessage($"Extracted texture from {textureResource.ResourceName}.");

                    var blobSavePath = Path.Combine(controller.DestinationFolder, textureResource.ResourceName);
                    // For name "ui/icon" and extension "crn", this gives
                    // "destination/ui/icon.crn". Any extension already in the name is replaced.
                    blobSavePath = Path.ChangeExtension(blobSavePath, textureResource.BitmapFileExtension);
                    try
                    {
                        // Same containment check as for meshes: a name that resolves outside the
                        // destination throws and is counted as failed in the catch below.
                        if (!IsInsideFolder(controller.DestinationFolder, blobSavePath))
                            throw new IOException($"Texture name '{textureResource.ResourceName}' resolves to a path outside the destination folder.");

                        // Creates the subfolders a nested resource name needs before writing.
                        if (!Directory.Exists(Path.GetDirectoryName(blobSavePath)))
                            Directory.CreateDirectory(Path.GetDirectoryName(blobSavePath)!);

                        File.WriteAllBytes(blobSavePath, textureResource.TextureData);
                        // Quality-priority textures are counted only when their decrunch task
                        // ends. Other textures are final as saved and count as converted at once.
                        if (textureResource.QualityPriority == PX_TEXTURE_QUALITY_PRIORITY.NEVER_RESIZE_CRUNCH)
                        {
                            // The task starts immediately and runs alongside the rest of the loop,
                            // so several crunch processes can run at the same time. Crunch runs in
                            // the folder of the saved file, where it also writes its output.
                            extractAndConvertTasks.Add(DecrunchAsync(Path.GetDirectoryName(blobSavePath)!, Path.GetFileName(textureResource.ResourceName), blobSavePath, controller));
                        }
                        else
                        {
                            lock (controller.Results)
                            {
                                controller.Results.TexturesConverted++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        lock (controller.Results)
                        {
                            controller.Results.TexturesFailed++;
                        }
                        controller.LogMessage($"Failed to save extracted texture from {textureResource.ResourceName} to {blobSavePath}.\n{e}");
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // Counts errors raised outside the inner try as failures, so the loop moves on
                    // to the next texture.
                    lock (controller.Results)
                    {
                        controller.Results.TexturesFailed++;
                    }
                    controller.LogMessage($"Unhandled exception processing '{textureResource.ResourceName}'.\n{e}");
                }
            }
            // Waits on the calling thread, polling every 500 ms, for the decrunch tasks only.
            while (extractAndConvertTasks.Any(e => !e.IsCompleted))
            {
                controller.SendMessage($"{controller.Results.TexturesConverted + controller.Results.TexturesFailed}/{textureResources.Count}", 2);
                Thread.Sleep(500);
            }
            controller.LogMessage($"All texture conversion tasks has completed. {extractAndConvertTasks.Count(e => e.Status == TaskStatus.RanToCompletion)} ran to completion, {extractAndConvertTasks.Count(e => e.Status == TaskStatus.Faulted)} faulted and {extractAndConvertTasks.Count(e => e.Status == TaskStatus.Canceled)} was cancelled.");

            extractAndConvertTasks.Clear();
            controller.SendMessage("Done!", 2);
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            var relative = Path.GetRelativePath(basePath, Path.GetFullPath(path));
            return relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }

        /// <summary>
        /// Runs crunch on a saved texture in a background task and records the outcome in Results.
        /// The returned task never faults, because every exception is caught and counted as a
        /// failure. Crunch reads the resource name with its extension changed to "crn", relative to
        /// textureFolder, so it finds the file the save loop wrote only when that file was saved
        /// with the crn extension.
        /// </summary>
        static Task DecrunchAsync(string textureFolder, string name, string blobSavePath, IExportController controller)
        {
            return Task.Run(() =>
            {
                try
                {
                    using var p = new Process();
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;

                    p.StartInfo.FileName = "crunch.exe";
                    p.StartInfo.WorkingDirectory = textureFolder;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.ArgumentList.Add("-file");
                    p.StartInfo.ArgumentList.Add(Path.ChangeExtension(name, "crn"));
                    p.StartInfo.ArgumentList.Add("-fileformat");
                    p.StartInfo.ArgumentList.Add("dds");

                    p.Start();

                    // Reads all output before waiting, so a full output pipe cannot keep crunch
                    // from exiting.
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();

                    // A nonzero exit code counts as a failure and logs the command, working
                    // directory and output.
                    if (p.ExitCode != 0)
                    {
                        lock (controller.Results)
                        {
                            controller.Results.TexturesFailed++;
                        }
                        controller.LogMessage($"Crunch failed with error code {p.ExitCode}.\nCommand: {string.Join(" ", p.StartInfo.ArgumentList)}\nWorking directory: {p.StartInfo.WorkingDirectory}\nOutput: {output}");
                    }
                    else
                    {
                        lock (controller.Results)
                        {
                            controller.Results.TexturesConverted++;
                        }
                        try
                        {
                            // On success the crunched input file is deleted. A failed delete is
                            // only logged, and the texture stays counted as converted.
                            File.Delete(blobSavePath);
                        }
                        catch (Exception e)
                        {
                            controller.LogMessage($"Failed to delete temporary texture file '{blobSavePath}'\n{e}");
                        }
                    }
                }
                catch (Exception e)
                {
                    lock (controller.Results)
                    {
                        controller.Results.TexturesFailed++;
                    }
                    controller.LogMessage($"Unhandled exception processing '{blobSavePath}'.\n{e}");
                }
            });
        }
    }
}
