/*
 * Walks a folder tree depth-first, reporting a folder's files before its subfolders and each
 * subfolder just before descending into it. ScanPaths starts the recursion with one ScanResult
 * that every level shares and counts into. Report is the gate each item passes, where cancellation
 * and the item limit are checked. Once Report sets truncated, each level returns in turn. A folder
 * that can't be listed is skipped without a report.
 */
using System;
using System.IO;
using System.Threading;

namespace FileScanning {
    /// <summary>Walks a folder and hands each file (and, when asked, each folder) on as a FileEntry.</summary>
    public static class FileScanner {
        public sealed class ScanOptions {
            /// <summary>
            /// Defaults: recurse with no depth or item limit, reporting files but not folders.
            /// </summary>
            private bool recurse = true;
            private int maxDepth = -1;
            private int maxItems = -1;
            private bool includeFiles = true;
            private bool includeFolders;

            public void SetRecurse(
                bool value) => recurse = value;

            /// <summary>-1: no limit; 0: the root's items only; 1: and one level of subfolders.</summary>
            public void SetMaxDepth(
                int value) => maxDepth = value;

            /// <summary>Stop after this many items; the result is then truncated. -1: no limit.</summary>
            public void SetMaxItems(
                int value) => maxItems = value;

            public void SetIncludeFiles(
                bool value) => includeFiles = value;

            public void SetIncludeFolders(
                bool value) => includeFolders = value;

            internal bool Recurse() => recurse;
            internal int MaxDepth() => maxDepth;
            internal int MaxItems() => maxItems;
            internal bool IncludeFiles() => includeFiles;
            internal bool IncludeFolders() => includeFolders;
        }

        public sealed class ScanResult {
            internal int fileCount;
            /// <summary>
            /// itemCount counts every reported item, files and folders alike, and is what MaxItems
            /// is checked against; fileCount counts files only.
            /// </summary>
            internal int itemCount;
            internal bool truncated;

            public int GetFileCount() => fileCount;

            public bool GetTruncated() => truncated;
        }

        public static ScanResult ScanPaths(
            string root,
            ScanOptions options,
            Action<FileEntry> onItem,
            CancellationToken token) {
            var result = new ScanResult();
            ScanFolder(root, 0, options ?? new ScanOptions(), onItem, token, result);
            return result;
        }

        private static void ScanFolder(
            string folder,
            int depth,
            ScanOptions options,
            Action<FileEntry> onItem,
            CancellationToken token,
            ScanResult result) {
            string[] files, folders;
            try {
                files = Directory.GetFiles(folder);
                folders = Directory.GetDirectories(folder);
            } catch (UnauthorizedAccessException) {
                // Only this branch is dropped; the rest of the scan carries on.
                return;
            } catch (IOException) {
                return;
            }

            if (options.IncludeFiles()) {
                foreach (var file in files) {
                    // A false from Report means the item limit was reached; this level stops here,
                    // and the truncated check after each recursive call stops the levels above.
                    if (!Report(file, false, options, onItem, token, result))
                        return;
                    // Counted only after Report accepts the file, so a refused file isn't included
                    // in fileCount.
                    result.fileCount++;
                }
            }

            // With MaxDepth 1, the root (depth 0) descends and its subfolders (depth 1) don't, so
            // only the root's items and those of its direct subfolders are reported.
            bool descend = options.Recurse() && (options.MaxDepth() < 0 || depth < options.MaxDepth());
            foreach (var sub in folders) {
                if (options.IncludeFolders() && !Report(sub, true, options, onItem, token, result))
                    return;
                if (descend)
                    ScanFolder(sub, depth + 1, options, onItem, token, result);
                // Stops the walk once a deeper level hit the limit, instead of listing more
                // subfolders only for Report to refuse their items.
                if (result.truncated)
                    return;
            }
        }

        private static bool Report(
            string path,
            bool isDirectory,
            ScanOptions options,
            Action<FileEntry> onItem,
            CancellationToken token,
            ScanResult result) {
            // Cancellation leaves ScanPaths as an OperationCanceledException, so the caller gets
            // no partial ScanResult.
            token.ThrowIfCancellationRequested();
            // With MaxItems 3, items one to three pass; the fourth call finds itemCount 3 and
            // marks the result truncated. A scan of exactly three items stays untruncated, and
            // MaxItems 0 reports nothing.
            if (options.MaxItems() >= 0 && result.itemCount >= options.MaxItems()) {
                result.truncated = true;
                return false;
            }

            result.itemCount++;
            onItem?.Invoke(FileEntry.FromPathAndKind(path, isDirectory));
            return true;
        }
    }
}
