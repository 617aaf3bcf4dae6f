/*
 * Drives the PathListing pipeline the way the main window's Recompute does: FilterPaths with the
 * filter spec from AppConfig, SortPaths by config.Sort, then FormatPaths into one string per kept
 * entry. Other tests cover ExtractPaths on pasted text, keyword matching, extension and kind
 * filters, sort modes, output fields and clean-up, relative paths, and a save-and-load round trip
 * of every AppConfig property. Entries are built with FileEntry.FromPath for files and
 * FromPathAndKind(path, true) for folders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FileScanning;
using PathPick.Core;
using Xunit;

namespace PathPick.Tests
{
    public class ResultListTests
    {
        // MainWindow.Recompute: filter, sort, format, from the settings.
        private static List<string> Recompute(AppConfig config, params FileEntry[] source)
        {
            // The order matters: filtering first, then sorting the filtered list in place (its
            // return value is unused), and formatting last, since after FormatPaths only strings
            // remain.
            var filtered = PathListing.FilterPaths(source, config.ToFilterSpec(), CancellationToken.None);
            PathListing.SortPaths(filtered, config.Sort, CancellationToken.None);
            return PathListing.FormatPaths(filtered, config.ToOutputSpec(), CancellationToken.None);
        }

        private static FileEntry File(string path) => FileEntry.FromPath(path);

        /// <summary>
        /// The true flag marks the entry as a folder, which FilesOnly and FoldersOnly read and
        /// which has no extension for the extension filters.
        /// </summary>
        private static FileEntry Folder(string path) => FileEntry.FromPathAndKind(path, true);

        // Pasted or dropped text.
        [Fact]
        public void PathTextGivesExactlyItsPaths()
        {
            // The wildcard path E:\tmp\*.log is not returned, forward slashes come back as
            // backslashes, and the quoted UNC path loses its quotes.
            var found = PathListing.ExtractPaths(
                "Logs: C:\\Temp\\app log.txt and D:/Data/report.csv; see \"\\\\server\\share\\docs\\spec.md\" or E:\\tmp\\*.log");
            Assert.Equal(new[] { @"C:\Temp\app log.txt", @"D:\Data\report.csv", @"\\server\share\docs\spec.md" },
                found.Select(e => e.FullPath()));
            // A line with a second path or a quoted note is not taken whole as one path.
            Assert.Equal(new[] { @"C:\a.txt", @"D:\b.txt" }, PathListing.ExtractPaths("C:\\a.txt, D:\\b.txt").Select(e => e.FullPath()));
            Assert.Equal(new[] { @"C:\foo\bar.txt" }, PathListing.ExtractPaths("C:\\foo\\bar.txt \"note\"").Select(e => e.FullPath()));
        }

        [Fact]
        public void PathTextLinesQuotesAndDuplicates()
        {
            // Curly quotes are stripped, the third line differs from the first only in letter case
            // and a trailing dot and is dropped as a duplicate, and "not a path" yields nothing.
            var found = PathListing.ExtractPaths("C:\\Music\\Tom Waits\\song.mp3\r\n“C:\\My Files\\a.txt”\r\nc:\\music\\tom waits\\SONG.mp3.\r\nnot a path");
            Assert.Equal(new[] { @"C:\Music\Tom Waits\song.mp3", @"C:\My Files\a.txt" }, found.Select(e => e.FullPath()));
        }

        // The result list from the window's settings.
        [Fact]
        public void ResultListFromSettings()
        {
            // The keyword ignores case by default, so Report.csv and report.txt pass and notes.md
            // does not; OutNameWithExt adds the file name after the full path, joined by
            // Separator.
            var config = new AppConfig { Keyword = "report", Sort = SortMode.NameAscending, OutNameWithExt = true, Separator = "," };
            var lines = Recompute(config, File("/data/b/report.txt"), File("/data/notes.md"), File("/data/a/Report.csv"));
            Assert.Equal(new[] { "/data/a/Report.csv,Report.csv", "/data/b/report.txt,report.txt" }, lines);
        }

        [Fact]
        public void KeywordPlainRegexAndCase()
        {
            var source = new[] { File("/x/file2.txt"), File("/x/File10.txt"), File("/x/file[1.txt"), File("/x/list.csv") };
            // "FILE" matches file2, File10 and file[1 but not list.csv, giving 3.
            Assert.Equal(3, Recompute(new AppConfig { Keyword = "FILE" }, source).Count);
            Assert.Equal(new[] { "/x/File10.txt" }, Recompute(new AppConfig { Keyword = "File", MatchCase = true }, source));
            // The pattern skips file[1.txt because "[" is not a digit, while case is ignored, so
            // File10 matches too.
            Assert.Equal(new[] { "/x/file2.txt", "/x/File10.txt" }, Recompute(new AppConfig { Keyword = @"file\d+\.txt$", RegexMode = true }, source));
            Assert.Equal(new[] { "/x/File10.txt" }, Recompute(new AppConfig { Keyword = @"F\w+\.txt$", RegexMode = true, MatchCase = true }, source));
            // An invalid pattern falls back to plain text.
            Assert.Equal(new[] { "/x/file[1.txt" }, Recompute(new AppConfig { Keyword = "file[", RegexMode = true }, source));
        }

        [Fact]
        public void ExtensionsAndKinds()
        {
            var source = new[] { File("/x/a.TXT"), File("/x/b.md"), File("/x/c.csv"), Folder("/x/sub") };
            // Whitelist entries may be comma separated, with or without a leading dot, and compare
            // without case, so a.TXT passes; the folder has no extension, so the whitelist drops
            // it and the blacklist, here split by semicolons, keeps it.
            Assert.Equal(new[] { "/x/a.TXT", "/x/b.md" }, Recompute(new AppConfig { ExtensionWhitelist = ".txt, md" }, source));
            Assert.Equal(new[] { "/x/b.md", "/x/sub" }, Recompute(new AppConfig { ExtensionBlacklist = "txt;csv" }, source));
            // FilesOnly drops only the folder, leaving 3.
            Assert.Equal(3, Recompute(new AppConfig { FilesOnly = true }, source).Count);
            Assert.Equal(new[] { "/x/sub" }, Recompute(new AppConfig { FoldersOnly = true }, source));
        }

        [Fact]
        public void NaturalAndDescendingSorts()
        {
            var source = new[] { File("/x/file10.txt"), File("/x/file2.txt"), File("/x/File1.txt") };
            // Natural sort compares digit runs as numbers regardless of case, so 1, 2, 10;
            // PathDescending compares text character by character, so file2 sorts above file10.
            Assert.Equal(new[] { "/x/File1.txt", "/x/file2.txt", "/x/file10.txt" }, Recompute(new AppConfig { Sort = SortMode.NaturalAscending }, source));
            Assert.Equal(new[] { "/x/file10.txt", "/x/file2.txt", "/x/File1.txt" }, Recompute(new AppConfig { Sort = SortMode.NaturalDescending }, source));
            Assert.Equal(new[] { "/x/file2.txt", "/x/file10.txt", "/x/File1.txt" }, Recompute(new AppConfig { Sort = SortMode.PathDescending }, source));
        }

        [Fact]
        public void FieldsAndCleanUp()
        {
            var config = new AppConfig { OutNameNoExt = true, OutParent = true, Separator = " | ", Prefix = "<", Suffix = ">" };
            // The full path is on by default, the fields join with Separator as full path, name
            // without extension, then parent folder, and Prefix and Suffix wrap the whole line.
            Assert.Equal(new[] { "</d/r.txt | r | /d>" }, Recompute(config, File("/d/r.txt")));

            var quoted = new[] { File("\"/d/a.txt\""), File("  /d/b.txt "), File("/d/A.TXT") };
            // By default, quotes are stripped and spaces trimmed before duplicates are compared
            // without case, so A.TXT collapses into the earlier a.txt.
            Assert.Equal(new[] { "/d/a.txt", "/d/b.txt" }, Recompute(new AppConfig(), quoted));
            Assert.Equal(new[] { "/d/a.txt", "/d/b.txt", "/d/A.TXT" }, Recompute(new AppConfig { IgnoreCaseForDuplicates = false }, quoted));
            Assert.Equal(new[] { "\"/d/a.txt\"", "  /d/b.txt ", "/d/A.TXT" },
                Recompute(new AppConfig { StripQuotes = false, TrimSpace = false, RemoveDuplicates = false }, quoted));
            // With RemoveDuplicates off, identical paths both stay.
            Assert.Equal(new[] { "/d/a.txt", "/d/a.txt" }, Recompute(new AppConfig { RemoveDuplicates = false }, File("/d/a.txt"), File("/d/a.txt")));
        }

        [Fact]
        public void RelativePathToBase()
        {
            string root = Path.Combine(Path.GetTempPath(), "base");
            // With OutFullPath off and OutRelative on, paths under RelativeBase print relative to
            // it, while a path outside the base stays absolute instead of gaining ".." steps.
            var config = new AppConfig { OutFullPath = false, OutRelative = true, RelativeBase = root };
            Assert.Equal(new[] { Path.Combine("sub", "x.txt"), Path.Combine(Path.GetTempPath(), "other", "y.txt") },
                Recompute(config, File(Path.Combine(root, "sub", "x.txt")), File(Path.Combine(Path.GetTempPath(), "other", "y.txt"))));
        }

        // Every change is saved (OnSettingChanged) and read back at the next start.
        [Fact]
        public void SettingsSurviveSaveAndLoad()
        {
            TestPlace.NewDataDir();
            var config = new AppConfig
            {
                OutFullPath = false, OutRelative = true, RelativeBase = @"C:\Work", Separator = ",", Prefix = "\"", Keyword = "a+b",
                RegexMode = true, ExtensionBlacklist = ".tmp", FoldersOnly = true, Sort = SortMode.NaturalDescending,
                IncludeSubdirectories = false, MaxDepth = 3, MaxItems = 5000, ExportFormat = ExportFormat.Xlsx
            };
            // SaveConfig writes into the folder set by NewDataDir, and LoadConfig reads that same
            // file back.
            ConfigStore.SaveConfig(config);
            var loaded = ConfigStore.LoadConfig();
            // Every public property is compared by reflection, and the values set above differ
            // from the defaults, so a property that is not persisted fails here.
            foreach (var property in typeof(AppConfig).GetProperties())
                Assert.Equal(property.GetValue(config), property.GetValue(loaded));
        }
    }
}
