/*
 * Carries one export run's settings, cancellation token and shared result counters to the
 * extractors. It appends timestamped lines to a log file for that run. It also forwards progress
 * messages, each tagged with a step number, to the caller's progress handler.
 */
using System;
using System.IO;
using System.Threading;

namespace SSO_Extract;

internal class ExportController : IExportController
{
   private readonly IProgress<ProgressMessage> _progress;
   /// <summary>
   /// The lock is static, so appends from every controller in the process go through one lock and
   /// never write to the log file at the same time.
   /// </summary>
   private static readonly object LoggerLock = new object();
   
   public ExportController(IProgress<ProgressMessage> progress, string sourceFolder, string destinationFolder, ArchiveType archiveType, ExtractionMode extractMode, FolderStructure folderStructure, string toolVersion, CancellationToken cancellationToken)
   {
      _progress = progress;
      // The time part uses dots instead of colons, which Windows does not allow in file names, and
      // the log is placed in the destination folder.
      LogFilename = Path.Combine(destinationFolder, $"ssoextract_log_{DateTime.Now:yyyy-MM-dd HH.mm.ss}.txt");
      SourceFolder = sourceFolder;
      DestinationFolder = destinationFolder;
      ArchiveType = archiveType;
      ExtractMode = extractMode;
      FolderStructure = folderStructure;
      ToolVersion = toolVersion;
      CancellationToken = cancellationToken;
      Results = new AssetResults();
   }
   
   public string LogFilename { get; }
   public string SourceFolder { get; }
   public string DestinationFolder { get; }
   public ArchiveType ArchiveType { get; }
   public ExtractionMode ExtractMode { get; }
   public FolderStructure FolderStructure { get; }
   public string ToolVersion { get; }
   public CancellationToken CancellationToken { get; }
   public AssetResults Results { get; }

   public void LogMessage(string message)
   {
      lock (LoggerLock)
      {
         File.AppendAllText(LogFilename, $"{DateTime.Now} {message}\n");  
      }
   }

   public void SendMessage(string message, int step)
   {
      _progress.Report(new ProgressMessage(step, message));
   }
}
