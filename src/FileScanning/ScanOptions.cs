using System.Collections.Generic;

namespace FileScanning {
    public sealed class ScanOptions {
        private List<OutputField> filters;
        private bool includeFiles;
        private bool includeDirectories;
        private bool followSymlinks;
        private bool stopOnFirstMatch;
        private string sourceFolder;
        private string namePattern;
        private string outputFolder;
        private string separator;

        public List<OutputField> Filters() => filters;
        public void Filters(
            List<OutputField> value) => filters = value;

        public bool IncludeFiles() => includeFiles;
        public void IncludeFiles(
            bool value) => includeFiles = value;

        public bool IncludeDirectories() => includeDirectories;
        public void IncludeDirectories(
            bool value) => includeDirectories = value;

        public bool FollowSymlinks() => followSymlinks;
        public void FollowSymlinks(
            bool value) => followSymlinks = value;

        public bool StopOnFirstMatch() => stopOnFirstMatch;
        public void StopOnFirstMatch(
            bool value) => stopOnFirstMatch = value;

        public string SourceFolder() => sourceFolder;
        public void SourceFolder(
            string value) => sourceFolder = value;

        public string NamePattern() => namePattern;
        public void NamePattern(
            string value) => namePattern = value;

        public string OutputFolder() => outputFolder;
        public void OutputFolder(
            string value) => outputFolder = value;

        public string Separator() => separator;
        public void Separator(
            string value) => separator = value;

        public ScanOptions() {
            Filters(new List<OutputField> { OutputField.FullPath });
            IncludeFiles(true);
            IncludeDirectories(true);
            FollowSymlinks(true);
            StopOnFirstMatch(true);
            Separator(StringDecoding.StringDecoder.GetString37());
        }

        public ScanOptions Clone() {
            var copy = new ScanOptions();
            copy.Filters(new List<OutputField>(Filters()));
            copy.IncludeFiles(IncludeFiles());
            copy.IncludeDirectories(IncludeDirectories());
            copy.FollowSymlinks(FollowSymlinks());
            copy.StopOnFirstMatch(StopOnFirstMatch());
            copy.SourceFolder(SourceFolder());
            copy.NamePattern(NamePattern());
            copy.OutputFolder(OutputFolder());
            copy.Separator(Separator());
            return copy;
        }
    }
}
