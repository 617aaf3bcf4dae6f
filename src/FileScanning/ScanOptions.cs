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

    public sealed class FilterCriteria {
        private string nameFilter;
        private bool ignoreCase;
        private bool matchWholeName;
        private string extensionFilter;
        private string folderFilter;
        private bool negate;
        private bool excludeHidden;
        private long minSize;
        private long maxSize;

        public string NameFilter() => nameFilter;
        public void NameFilter(
            string value) => nameFilter = value;

        public bool IgnoreCase() => ignoreCase;
        public void IgnoreCase(
            bool value) => ignoreCase = value;

        public bool MatchWholeName() => matchWholeName;
        public void MatchWholeName(
            bool value) => matchWholeName = value;

        public string ExtensionFilter() => extensionFilter;
        public void ExtensionFilter(
            string value) => extensionFilter = value;

        public string FolderFilter() => folderFilter;
        public void FolderFilter(
            string value) => folderFilter = value;

        public bool Negate() => negate;
        public void Negate(
            bool value) => negate = value;

        public bool ExcludeHidden() => excludeHidden;
        public void ExcludeHidden(
            bool value) => excludeHidden = value;

        public long MinSize() => minSize;
        public void MinSize(
            long value) => minSize = value;

        public long MaxSize() => maxSize;
        public void MaxSize(
            long value) => maxSize = value;

        public FilterCriteria() {
            MaxSize(-1L);
        }

        public FilterCriteria Clone() {
            var copy = new FilterCriteria();
            copy.NameFilter(NameFilter());
            copy.IgnoreCase(IgnoreCase());
            copy.MatchWholeName(MatchWholeName());
            copy.ExtensionFilter(ExtensionFilter());
            copy.FolderFilter(FolderFilter());
            copy.Negate(Negate());
            copy.ExcludeHidden(ExcludeHidden());
            copy.MinSize(MinSize());
            copy.MaxSize(MaxSize());
            return copy;
        }
    }
}
