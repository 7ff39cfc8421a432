/*
 * Defines the export options and the controller contract the converters rely on. Converters read
 * the destination folder and the shared Results, write log lines through LogMessage, and report
 * progress text through SendMessage, whose step is 2 for textures and 3 for models.
 */
using PXtractorLibrary;
using System;
using System.Threading;

namespace SSO_Extract
{
    public enum ExtractionMode
    {
        Raw,
        Convert,
    }

    public enum ArchiveType
    {
        SliFolder,
        CsaV1,
        CsaV3,
    }

    public enum FolderStructure
    {
        None,
        ByArchiveStructure,
        BySourceStructure,
        ByResourceType
    }

    interface IExportController
    {
        public string SourceFolder { get; }
        public string DestinationFolder { get; }
        public ArchiveType ArchiveType { get; }
        public ExtractionMode ExtractMode { get; }
        public FolderStructure FolderStructure { get; }
        public string ToolVersion { get; }
        public CancellationToken CancellationToken { get; }
        public AssetResults Results { get; }
        public string LogFilename { get; }
        public void LogMessage(string message);
        public void SendMessage(string message, int step);
    }
}
