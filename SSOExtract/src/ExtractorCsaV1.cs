/*
 * Unpacks data.csa from the source folder in one of two ways. The raw path writes each entry to
 * the destination through FileHelper after checking that its name stays inside that folder, sends
 * progress at most once per 200 ms, and honours cancellation between entries. The converting path
 * reads the archive, parses its meshes, materials and textures into lists by file extension, then
 * passes textures to TextureConverter and meshes with materials to MeshConverter. Both paths count
 * successes and failures in the controller's shared Results under a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PXtractorLibrary;

namespace SSO_Extract;

/// <summary>
/// Extracts a CSA V1.
/// </summary>
internal class ExtractorCsaV1 : BaseExtractor
{
   private readonly IExportController _controller;

   public ExtractorCsaV1(IExportController controller)
   {
      _controller = controller;
   }

   // The main function driven by the GUI.
   public override void ExtractFiles()
   {
      // Measures the time since the last progress message, so that archives with many small
      // entries do not send a message for every entry.
      Stopwatch sw = new();
      
      // Read the input CSA.
      string filename = Path.Combine(_controller.SourceFolder, "data.csa");
      // If data.csa is missing, the method returns without logging or counting anything.
      if (File.Exists(filename))
      {
         _controller.LogMessage($"Scanning {filename}.");
         _controller.SendMessage($"{Path.GetFileName(filename)}", 1);
         
         // Extract the individual files.
         ColdStorageArchiveV1? archive = ColdStorageArchiveV1Reader.FromFile(filename);
         
         sw.Restart();
         // The pattern skips both a null archive and a null item list, silently.
         if (archive is { Items: not null })
         {
            int progressCounter = 0;
            _controller.SendMessage($"{Path.GetFileName(filename)} ({progressCounter}/{archive.Items.Count})", 1);
            foreach (ColdStorageV1FileInfo item in archive.Items)
            {
               // Cancellation is checked once per entry, and returning here leaves the counts for
               // entries already handled in Results.
               if (_controller.CancellationToken.IsCancellationRequested)
                  return;
               // Progress shows the entries finished before this one, for example 3/10 while the
               // fourth entry is being saved.
               if (sw.Elapsed.TotalMilliseconds > 200)
               {
                  _controller.SendMessage($"{Path.GetFileName(filename)} ({progressCounter}/{archive.Items.Count})", 1);
                  sw.Restart();
               }

               try
               {
                  // Throwing sends a rejected name into the catch below, so it is logged and
                  // counted as failed like any other error.
                  if (!IsInsideFolder(_controller.DestinationFolder, item.Name))
                     throw new InvalidDataException($"Entry name {item.Name} resolves outside the destination folder.");
                  
                  FileHelper.SaveToFile(item.Name, _controller.DestinationFolder, item.Data, _controller.FolderStructure);
                  
                  // Results is shared through the controller, so every update locks on it.
                  lock (_controller.Results)
                  {
                     _controller.Results.ResourcesExtracted += 1;
                  }
               }
               catch (Exception e)
               {
                  _controller.LogMessage($"Unhandled exception unpacking {item.Name} in {filename}.\n{e}");
                  lock (_controller.Results)
                  {
                     _controller.Results.ResourcesFailed += 1;
                  }
               }

               // Failed entries are counted too, so progress still reaches the total.
               progressCounter += 1;
            }
         }
      }
   }
   
   /// <summary>
   /// Resolves both paths to absolute form and checks that the relative path from folder to name
   /// neither climbs out with .. nor is rooted. For folder C:\out, name a\b.txt gives a\b.txt and
   /// passes, while ..\x.txt resolves to C:\x.txt, gives ..\x.txt and fails. A name on another
   /// drive, such as D:\x, produces a rooted relative path and fails. An empty folder means the
   /// current directory.
   /// </summary>
   private static bool IsInsideFolder(string folder, string name)
   {
      string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
      string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
      string relative = Path.GetRelativePath(basePath, fullPath);
      return relative != ".."
             && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
             && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
             && !Path.IsPathRooted(relative);
   }
   
   /// <summary>
   /// Export and convert all the models and textures.
   /// </summary>
   public override void ExtractAndConvert()
   { 
      // Extract stuff from the CSA.
      List<MaterialResource?> materials = new List<MaterialResource?>();
      List<TextureResource?> textures = new List<TextureResource?>();
      List<MeshResource?> meshes = new List<MeshResource?>();
      string filename = Path.Combine(_controller.SourceFolder, "data.csa");
      
      // Read the archive.
      _controller.SendMessage("0%", 1);
      // The archive is read once, and the three loaders below each walk the full item list again,
      // filtering by extension. The percentages sent between them are fixed phase markers, not
      // measured progress.
      ColdStorageArchiveV1? archive = File.Exists(filename) ? ColdStorageArchiveV1Reader.FromFile(filename) : null;
      // A missing archive, or one without an item list, leaves nothing to convert.
      if (archive is not { Items: not null })
      {
         _controller.LogMessage($"No files found in {filename}.");
         return;
      }

      // Load the resources by type.
      _controller.SendMessage("25%", 1);
      meshes.AddRange(LoadMeshesFromV1Archive(archive, filename));
      _controller.SendMessage("50%", 1);
      materials.AddRange(LoadMaterialsFromV1Archive(archive, filename));
      _controller.SendMessage("75%", 1);
      textures.AddRange(LoadTexturesFromV1Archive(archive, filename));
      // Reports every item as handled, since all three passes have finished.
      _controller.SendMessage($"{Path.GetFileName(filename)} ({archive.Items.Count}/{archive.Items.Count})", 1);
      _controller.SendMessage($"Done!", 1);

      // Extract the textures first.
      try
      {
         // Textures are converted before meshes, and each converter receives the token because
         // this method never checks it. A failure is logged, shown and reported as step 4, and the
         // method then still goes on to the models.
         TextureConverter.ConvertTextures(textures, _controller, _controller.CancellationToken);
      }
      catch (Exception e)
      {
         _controller.LogMessage($"Unhandled error during texture extraction.\n{e}");
         MessageBox.Show("Unhandled error during texture extraction.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         _controller.SendMessage("", 4);
      }
      // Step 2 marks the texture phase as done and step 3 the model phase; both are sent even
      // after a failure above.
      _controller.SendMessage($"Done!", 2);
      
      // Now extract the models, materials, and translation files.
      _controller.LogMessage($"Extracting models.");
      try
      {
         // Materials are passed along with the meshes, and this file never converts them
         // separately.
         MeshConverter.ConvertMeshes(meshes, materials, _controller, _controller.CancellationToken);
      }
      catch (Exception e)
      {
         _controller.LogMessage($"Unhandled error during model extraction.\n{e}");
         MessageBox.Show("Unhandled error during model extraction.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         _controller.SendMessage("", 4);
      }
      _controller.SendMessage($"Done!", 3);
   }

   /// <summary>
   /// Parses every entry ending in .pme with the lenient compatibility check; the extension match
   /// ignores case, so Tree.PME matches. A null result or an exception adds one to ModelsFailed and
   /// the scan continues, so the returned list holds only parsed meshes and never null, despite its
   /// element type.
   /// </summary>
   private List<MeshResource?> LoadMeshesFromV1Archive(ColdStorageArchiveV1 archive, string archivePath)
   {
      List<MeshResource?> meshes = new List<MeshResource?>();
      if (archive.Items != null)
      {
         foreach (ColdStorageV1FileInfo item in archive.Items)
         {
            if (item.Name.EndsWith(".pme", StringComparison.InvariantCultureIgnoreCase))
            {
               try
               {
                  MeshResource? mesh = (new MeshResourceReader()).FromMemory(item.Data, CompatibilityCheckLevel.Loose);
                  if (mesh is not null)
                  {
                     meshes.Add(mesh);
                  }
                  else
                  {
                     _controller.LogMessage($"Failed to read {item.Name} in {archivePath}.");
                     lock (_controller.Results)
                     {
                        _controller.Results.ModelsFailed += 1;
                     }
                  }
               }
               catch (Exception e)
               {
                  _controller.LogMessage($"Unhandled exception unpacking {item.Name} in {archivePath}.\n{e}");
                  lock (_controller.Results)
                  {
                     _controller.Results.ModelsFailed += 1;
                  }
               }
            }
         }
      }
      return meshes;
   }

   /// <summary>
   /// Same scan as LoadMeshesFromV1Archive, for .pmt entries, with failures counted in
   /// MaterialsFailed.
   /// </summary>
   private List<MaterialResource?> LoadMaterialsFromV1Archive(ColdStorageArchiveV1 archive, string archivePath)
   {
      List<MaterialResource?> materials = new List<MaterialResource?>();
      if (archive.Items != null)
      {
         foreach (ColdStorageV1FileInfo item in archive.Items)
         {
            if (item.Name.EndsWith(".pmt", StringComparison.InvariantCultureIgnoreCase))
            {
               try
               {
                  MaterialResource? material = (new MaterialResourceReader()).FromMemory(item.Data, CompatibilityCheckLevel.Loose);
                  if (material is not null)
                  {
                     materials.Add(material);
                  }
                  else
                  {
                     _controller.LogMessage($"Failed to read {item.Name} in {archivePath}.");
                     lock (_controller.Results)
                     {
                        _controller.Results.MaterialsFailed += 1;
                     }
                  }
               }
               catch (Exception e)
               {
                  _controller.LogMessage($"Unhandled exception unpacking {item.Name} in {archivePath}.\n{e}");
                  lock (_controller.Results)
                  {
                     _controller.Results.MaterialsFailed += 1;
                  }
               }
            }
         }
      }
      return materials;
   }
   
   /// <summary>
   /// Same scan for .pte entries, with failures counted in TexturesFailed.
   /// </summary>
   private List<TextureResource?> LoadTexturesFromV1Archive(ColdStorageArchiveV1 archive, string archivePath)
   {
      List<TextureResource?> textures = new List<TextureResource?>();
      if (archive.Items != null)
      {
         foreach (ColdStorageV1FileInfo item in archive.Items)
         {
            if (item.Name.EndsWith(".pte", StringComparison.InvariantCultureIgnoreCase))
            {
               try
               {
                  TextureResource? texture = (new TextureResourceReader()).FromMemory(item.Data, CompatibilityCheckLevel.Loose);
                  if (texture is not null)
                  {
                     textures.Add(texture);
                  }
                  else
                  {
                     _controller.LogMessage($"Failed to read {item.Name} in {archivePath}.");
                     lock (_controller.Results)
                     {
                        _controller.Results.TexturesFailed += 1;
                     }
                  }
               }
               catch (Exception e)
               {
                  _controller.LogMessage($"Unhandled exception unpacking {item.Name} in {archivePath}.\n{e}");
                  lock (_controller.Results)
                  {
                     _controller.Results.TexturesFailed += 1;
                  }
               }
            }
         }
      }
      return textures;
   }
}
