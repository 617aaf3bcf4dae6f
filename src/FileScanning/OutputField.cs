namespace FileScanning {
    /// <summary>One field of an output line (PathListing.FormatField).</summary>
    public enum OutputField {
        FullPath,
        FileName,
        NameWithoutExtension,
        DirectoryName,
        RelativePath,
        RootName,
        Size
    }
}
