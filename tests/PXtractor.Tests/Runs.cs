/*
 * Runs the exporter into a new destination folder per instance and records every progress message
 * it reports. It also lets a test react to each message as it is reported.
 */
using System.Collections.Concurrent;
using SSO_Extract;

namespace PXtractor.Tests;

/// <summary>
/// Runs Exporter.Export as Form1 does, into a new destination folder, recording the progress.
/// </summary>
internal class Runs : IProgress<ProgressMessage>
{
    /// <summary>
    /// A concurrent queue, so Report can be called from more than one thread.
    /// </summary>
    public readonly ConcurrentQueue<ProgressMessage> Messages = new();
    public Action<ProgressMessage>? OnReport;
    /// <summary>
    /// Created when the instance is constructed, so each run writes into its own empty folder.
    /// </summary>
    public string Destination { get; } = NewFolder();

    public void Report(ProgressMessage value)
    {
        Messages.Enqueue(value);
        // Called inside Report, right after the message is queued, so a callback that cancels does
        // so at the point that message is reported.
        OnReport?.Invoke(value);
    }

    /// <summary>
    /// CreateDirectory also creates the shared parent folder under the temp path, and the random
    /// name keeps runs apart.
    /// </summary>
    public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ssoextract-tests", Path.GetRandomFileName())).FullName;

    public async Task<AssetResults> Export(string source, ArchiveType type, ExtractionMode mode, FolderStructure layout = FolderStructure.ByArchiveStructure, CancellationToken token = default)
    {
        var exporter = new Exporter();
        await exporter.Export(this, source, Destination, type, mode, layout, "test", token);
        // Read only after Export has completed, so the counts are final.
        return exporter.Controller.Results;
    }

    public string Out(string relativePath) => Path.Combine(Destination, relativePath);
}
