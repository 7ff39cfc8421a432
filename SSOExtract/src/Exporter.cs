/*
 * Runs one extraction on a background thread. It builds a controller from the user's choices, logs
 * the run settings and environment, picks the extractor for the archive type, and calls either the
 * raw path or the converting path. Afterwards it logs the counters from the controller's Results.
 * Any exception is logged and shown in a dialog. Step 4 is reported at the end whether the run
 * succeeded or failed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PXtractorLibrary;

namespace SSO_Extract;

internal class Exporter
{
   public IExportController Controller { get; private set; }
   public async Task Export(IProgress<ProgressMessage> progress, string sourceFolder, string destinationFolder, ArchiveType archiveType, ExtractionMode extractMode, FolderStructure folderStructure, string toolVersion, CancellationToken cancellationToken)
   {
      // Each call builds a new controller, so the counters and the log file start fresh, and the
      // property stays set afterwards for callers to read.
      Controller = new ExportController(progress, sourceFolder, destinationFolder, archiveType, extractMode, folderStructure, toolVersion, cancellationToken);
      
      Controller.LogMessage($"Starting a new extraction (mode: {extractMode}, folder option: {folderStructure}) from {sourceFolder} to {destinationFolder}.");
      Controller.LogMessage($"Environment.Is64BitProcess: {Environment.Is64BitProcess}");
      Controller.LogMessage($"Environment.Is64BitOperatingSystem: {Environment.Is64BitOperatingSystem}");
      Controller.LogMessage($"Environment.ProcessorCount: {Environment.ProcessorCount}");
      Controller.LogMessage($"Environment.OSVersion: {Environment.OSVersion}");
      Controller.LogMessage($"Tool Version: {toolVersion}");
      
      // Let the worker thread do its thing.
      await Task.Run(() =>
      {
         // If the token is already cancelled when Task.Run is called, this delegate never runs, so
         // neither the log lines below nor step 4 happen, and the await throws.
         try
         {
            // Determine the approach based on the archive.
            BaseExtractor extractor = null;
            switch (Controller.ArchiveType)
            {
               case ArchiveType.SliFolder: 
                  extractor = new ExtractorSliFolder(Controller);
                  break;
               case ArchiveType.CsaV1:
                  // Determine if this has an SLI or not.
                  ColdStorageArchiveV1? archiveTyped = ColdStorageArchiveV1Reader.FromFile(Path.Combine(sourceFolder, "data.csa"));
                  if (archiveTyped != null && archiveTyped.Items.Count > 0)
                  {
                     if (archiveTyped.Items.Any(e => e.Name.EndsWith(".sli")))
                        extractor = new ExtractorSliCsaV1(Controller);
                     else 
                        extractor = new ExtractorCsaV1(Controller);
                  }
                  else
                  {
                     // An empty or unreadable archive leaves extractor null, so nothing runs, but
                     // step 4 is still sent from the finally block.
                     Controller.LogMessage("No files found to extract.");
                  }
                  break;
               case ArchiveType.CsaV3:
                  extractor = new ExtractorCsaV3(Controller);
                  break;
               default:
                  // This exception is thrown inside the try, so it lands in the catch below and is
                  // logged and shown like any other error.
                  throw new InvalidOperationException("Invalid archive type argument");
            }

            if (extractor != null)
            {
               // The counters logged differ by mode because each path fills only its own fields of
               // Results.
               switch (Controller.ExtractMode)
               {
                  case ExtractionMode.Raw:
                     extractor.ExtractFiles();
                     Controller.LogMessage("Extraction completed.");
                     Controller.LogMessage($"{Controller.Results.ResourcesExtracted} resources extracted.");
                     Controller.LogMessage($"{Controller.Results.ResourcesFailed} resources failed.");
                     break;
                  case ExtractionMode.Convert:
                     extractor.ExtractAndConvert();
                     Controller.LogMessage("Extraction completed.");
                     Controller.LogMessage($"{Controller.Results.TexturesConverted} textures extracted.");
                     Controller.LogMessage($"{Controller.Results.TexturesFailed} textures failed.");
                     Controller.LogMessage($"{Controller.Results.MaterialsFailed} materials failed.");
                     Controller.LogMessage($"{Controller.Results.ModelsConverted} models extracted.");
                     Controller.LogMessage($"{Controller.Results.ModelsFailed} models failed.");
                     Controller.LogMessage($"{Controller.Results.TranslationsConverted} translations extracted.");
                     Controller.LogMessage($"{Controller.Results.TranslationsFailed} translations failed.");
                     break;
               }
            }
         }
         catch (Exception e)
         {
            Controller.LogMessage($"Unhandled error in export thread.\n{e}");
            // The dialog is shown from the worker thread and blocks it until dismissed, which
            // delays the final step 4 message.
            MessageBox.Show($"Unknown error during extraction: {e.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         finally
         {
            Controller.SendMessage("", 4);
         }
      }, cancellationToken);
   }
}
