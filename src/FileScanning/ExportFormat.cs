namespace FileScanning {
    /// <summary>The file formats of ListExporter.</summary>
    public enum ExportFormat {
        Text,
        Csv,
        Markdown,
        Json,
        Xlsx
    }
}
