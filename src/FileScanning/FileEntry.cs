/*
 * Holds one path with its parsed name parts, kind, size and an optional base folder. Each of the
 * three static factories stores the path (plus the kind or the base) and then calls
 * ParseNameParts, which reads FullPath and fills every name field. Only FromPathAndKind reads a
 * size from disk. GetRelativePath works out a relative form on demand and falls back to the stored
 * path.
 */
using System;
using System.IO;

namespace FileScanning {
    /// <summary>
    /// Each value has a public read method and a private one-argument write overload, so only the
    /// factories and ParseNameParts can change an entry.
    /// </summary>
    public sealed class FileEntry {
        private string fullPath;
        private string fileName;
        private string nameWithoutExtension;
        private string extension;
        private string directoryName;
        private string rootName;
        private bool isDirectory;
        /// <summary>
        /// Byte length for non-directory entries from FromPathAndKind. It is zero for directories
        /// and unreadable files, and it is never set by FromPath or FromPathWithBase.
        /// </summary>
        private long size;
        /// <summary>
        /// Set only by FromPathWithBase. GetRelativePath takes its base as an argument and does not
        /// read this field.
        /// </summary>
        private string basePath;

        public string FullPath() => fullPath;
        private void FullPath(
            string value) => fullPath = value;

        public string FileName() => fileName;
        private void FileName(
            string value) => fileName = value;

        public string NameWithoutExtension() => nameWithoutExtension;
        private void NameWithoutExtension(
            string value) => nameWithoutExtension = value;

        public string Extension() => extension;
        private void Extension(
            string value) => extension = value;

        public string DirectoryName() => directoryName;
        private void DirectoryName(
            string value) => directoryName = value;

        public string RootName() => rootName;
        private void RootName(
            string value) => rootName = value;

        public bool IsDirectory() => isDirectory;
        private void IsDirectory(
            bool value) => isDirectory = value;

        public long Size() => size;
        private void Size(
            long value) => size = value;

        public string BasePath() => basePath;
        private void BasePath(
            string value) => basePath = value;

        public static FileEntry FromPathAndKind(
            string path,
            bool directory) {
            var entry = new FileEntry();
            entry.FullPath(path);
            entry.IsDirectory(directory);
            // ParseNameParts reads FullPath(), so the path must be stored before this call.
            entry.ParseNameParts();
            try {
                // FileInfo can throw for a missing, inaccessible or malformed path. Any such
                // failure leaves the size at zero instead of failing construction.
                entry.Size(directory ? 0L : new System.IO.FileInfo(path).Length);
            } catch {
                entry.Size(0L);
            }

            return entry;
        }

        public static FileEntry FromPath(
            string path) {
            var entry = new FileEntry();
            entry.FullPath(path);
            entry.ParseNameParts();
            return entry;
        }

        public static FileEntry FromPathWithBase(
            string path,
            string baseFolder) {
            var entry = new FileEntry();
            entry.FullPath(path);
            entry.BasePath(baseFolder);
            entry.ParseNameParts();
            return entry;
        }

        void ParseNameParts() {
            var path = FullPath() ?? String.Empty;
            // Trailing separators are removed so that "C:\data\" yields "data" as its name. A path
            // made only of separators, such as "/", trims to empty, and the original is kept.
            var trimmed = path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            if (trimmed.Length == 0)
                trimmed = path;
            try {
                FileName(System.IO.Path.GetFileName(trimmed));
                // GetFileName returns empty for a lone "/", so the whole trimmed text becomes the
                // name.
                if (String.IsNullOrEmpty(FileName()))
                    FileName(trimmed);
                Extension(System.IO.Path.GetExtension(trimmed) ?? String.Empty);
                // The name without extension is cut from FileName by the extension's length. For
                // example, "a.tar.gz" gives ".gz" and "a.tar".
                NameWithoutExtension(FileName().Substring(0, FileName().Length - Extension().Length));
                DirectoryName(System.IO.Path.GetDirectoryName(trimmed) ?? String.Empty);
                RootName(System.IO.Path.GetPathRoot(trimmed) ?? String.Empty);
            } catch {
                FileName(trimmed);
                NameWithoutExtension(trimmed);
                Extension(String.Empty);
                DirectoryName(String.Empty);
                RootName(String.Empty);
            }
        }

        public string GetRelativePath(
            string baseFolder) {
            // A blank base means there is nothing to strip, so the stored path comes back
            // unchanged.
            if (String.IsNullOrWhiteSpace(baseFolder))
                return FullPath();
            try {
                // Both sides are normalized with GetFullPath. Trailing separators are cut from the
                // base so that base plus one separator forms an exact prefix. That prefix is why
                // "C:\Data2\x" does not match base "C:\Data".
                var root = System.IO.Path.GetFullPath(baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                var full = System.IO.Path.GetFullPath(FullPath());
                // The comparison ignores case. Base "C:\Data\" and path "c:\data\sub\a.txt" give
                // "sub\a.txt".
                if (full.StartsWith(root + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    return full.Substring(root.Length + 1);
                // A path equal to the base gives the base's last segment.
                if (String.Equals(full, root, StringComparison.OrdinalIgnoreCase))
                    return System.IO.Path.GetFileName(full);
            } catch {
            }

            // Reached when the path lies outside the base or GetFullPath threw. The stored path is
            // returned as given, not normalized.
            return FullPath();
        }
    }
}
