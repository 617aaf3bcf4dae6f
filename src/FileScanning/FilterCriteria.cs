/*
 * Holds the result filter settings that PathListing.FilterPaths reads: a keyword used as plain
 * text or as a regular expression, case sensitivity, extension lists to include or exclude, a
 * files-only or folders-only switch and a size range. Each setting is a private field behind a
 * getter and setter pair of the same name, and Clone copies all nine into a fresh instance.
 */
namespace FileScanning {
    public sealed class FilterCriteria {
        private string keyword;
        private bool regexMode;
        private bool matchCase;
        private string extensionWhitelist;
        private string extensionBlacklist;
        private bool filesOnly;
        private bool foldersOnly;
        private long minSize;
        private long maxSize;

        public string Keyword() => keyword;
        public void Keyword(
            string value) => keyword = value;

        public bool RegexMode() => regexMode;
        public void RegexMode(
            bool value) => regexMode = value;

        public bool MatchCase() => matchCase;
        public void MatchCase(
            bool value) => matchCase = value;

        public string ExtensionWhitelist() => extensionWhitelist;
        public void ExtensionWhitelist(
            string value) => extensionWhitelist = value;

        public string ExtensionBlacklist() => extensionBlacklist;
        public void ExtensionBlacklist(
            string value) => extensionBlacklist = value;

        public bool FilesOnly() => filesOnly;
        public void FilesOnly(
            bool value) => filesOnly = value;

        public bool FoldersOnly() => foldersOnly;
        public void FoldersOnly(
            bool value) => foldersOnly = value;

        public long MinSize() => minSize;
        public void MinSize(
            long value) => minSize = value;

        public long MaxSize() => maxSize;
        public void MaxSize(
            long value) => maxSize = value;

        public FilterCriteria() {
            // MaxSize starts at -1, which FilterPaths treats as no upper limit, while MinSize
            // stays 0, which it treats as no lower limit, so a new instance lets every size
            // through.
            MaxSize(-1L);
        }

        /// <summary>
        /// Copies field by field through the accessors, so a field added to the class also needs a
        /// line here or its clones will fall back to the default.
        /// </summary>
        public FilterCriteria Clone() {
            var copy = new FilterCriteria();
            copy.Keyword(Keyword());
            copy.RegexMode(RegexMode());
            copy.MatchCase(MatchCase());
            copy.ExtensionWhitelist(ExtensionWhitelist());
            copy.ExtensionBlacklist(ExtensionBlacklist());
            copy.FilesOnly(FilesOnly());
            copy.FoldersOnly(FoldersOnly());
            copy.MinSize(MinSize());
            copy.MaxSize(MaxSize());
            return copy;
        }
    }
}
