/*
 * Scans a small temporary tree with FileScanner.ScanPaths, building ScanOptions from AppConfig as
 * the main window does, and collects entries through a callback into a list. The constructor
 * builds the tree and Dispose deletes it, and xUnit creates a new instance per test, so each test
 * gets its own folder. The tests cover depth, recursion, folder inclusion, truncation at the item
 * limit, cancellation and a missing root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FileScanning;
using PathPick.Core;
using Xunit;

namespace PathPick.Tests
{
    public class ScanTests : IDisposable
    {
        // root/top.txt, root/a/a1.txt, root/a/b/b1.txt
        private readonly string _root = Path.Combine(Path.GetTempPath(), "PathPick_scan_" + Guid.NewGuid().ToString("N"));

        public ScanTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "a", "b"));
            File.WriteAllText(Path.Combine(_root, "top.txt"), "12345");
            File.WriteAllText(Path.Combine(_root, "a", "a1.txt"), "x");
            File.WriteAllText(Path.Combine(_root, "a", "b", "b1.txt"), "x");
        }

        public void Dispose() => Directory.Delete(_root, true);

        // MainWindow.AddRoots fills the options from the settings.
        private static FileScanner.ScanOptions Limits(AppConfig config)
        {
            var limits = new FileScanner.ScanOptions();
            limits.SetRecurse(config.IncludeSubdirectories);
            limits.SetMaxDepth(config.MaxDepth);
            limits.SetMaxItems(config.MaxItems);
            // Files are always included; only folders follow the IncludeFolders setting.
            limits.SetIncludeFiles(true);
            limits.SetIncludeFolders(config.IncludeFolders);
            return limits;
        }

        private List<FileEntry> Scan(AppConfig config, out FileScanner.ScanResult result, CancellationToken token = default)
        {
            var found = new List<FileEntry>();
            // found.Add receives each entry; counts and truncation come back through the returned
            // result.
            result = FileScanner.ScanPaths(_root, Limits(config), found.Add, token);
            return found;
        }

        /// <summary>
        /// Cuts off the root and one separator, leaving names such as a/b/b1.txt with the
        /// platform's separator.
        /// </summary>
        private string Name(FileEntry e) => e.FullPath().Substring(_root.Length + 1);

        // A dropped folder with the default settings.
        [Fact]
        public void FolderScanListsEveryFile()
        {
            var found = Scan(new AppConfig(), out var result);
            // Discovery order is not asserted; names are sorted ordinally before comparing.
            Assert.Equal(new[] { "a/a1.txt", "a/b/b1.txt", "top.txt" }.Select(p => p.Replace('/', Path.DirectorySeparatorChar)),
                found.Select(Name).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(3, result.GetFileCount());
            Assert.False(result.GetTruncated());
            // top.txt holds the five characters written in the constructor, so Size is 5.
            Assert.Equal(5L, found.Single(e => e.FileName() == "top.txt").Size());
        }

        [Fact]
        public void DepthRecursionAndFolders()
        {
            // MaxDepth 1 reaches a1.txt in a but not b1.txt in a/b.
            var depthOne = Scan(new AppConfig { MaxDepth = 1 }, out _);
            Assert.Equal(new[] { "a1.txt", "top.txt" }, depthOne.Select(e => e.FileName()).OrderBy(n => n));

            var flat = Scan(new AppConfig { IncludeSubdirectories = false }, out _);
            Assert.Equal(new[] { "top.txt" }, flat.Select(e => e.FileName()));

            var withFolders = Scan(new AppConfig { IncludeFolders = true }, out var result);
            Assert.Equal(new[] { "a", "b" }, withFolders.Where(e => e.IsDirectory()).Select(e => e.FileName()).OrderBy(n => n));
            // The five entries are three files plus folders a and b, while GetFileCount still
            // counts only the three files.
            Assert.Equal(5, withFolders.Count);
            Assert.Equal(3, result.GetFileCount());
        }

        [Fact]
        public void ItemLimitTruncates()
        {
            // With three files and a limit of 2, two are delivered and the result is marked
            // truncated; a limit of 3 equal to the file count is not.
            var limited = Scan(new AppConfig { MaxItems = 2 }, out var result);
            Assert.Equal(2, limited.Count);
            Assert.True(result.GetTruncated());

            Scan(new AppConfig { MaxItems = 3 }, out var exact);
            Assert.False(exact.GetTruncated());
        }

        [Fact]
        public void CancelStopsAndMissingFolderIsSkipped()
        {
            var cts = new CancellationTokenSource();
            cts.Cancel();
            // A token cancelled before the call makes the scan throw OperationCanceledException
            // instead of returning.
            Assert.Throws<OperationCanceledException>(() => Scan(new AppConfig(), out _, cts.Token));

            var none = new List<FileEntry>();
            // A root that does not exist yields no entries and no exception.
            var result = FileScanner.ScanPaths(Path.Combine(_root, "gone"), Limits(new AppConfig()), none.Add, CancellationToken.None);
            Assert.Empty(none);
            Assert.False(result.GetTruncated());
        }
    }
}
