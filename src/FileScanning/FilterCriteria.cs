namespace FileScanning {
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
