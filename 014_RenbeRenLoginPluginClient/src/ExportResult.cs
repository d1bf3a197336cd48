namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>What JaldaRa answers to an export-data request: the exported text, or the file it wrote, or the error.</summary>
    public class ExportResult
    {
        public bool Success { get; set; }
        public string Content { get; set; }
        public string FilePath { get; set; }
        public string Error { get; set; }
    }
}
