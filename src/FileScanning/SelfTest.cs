/*
 * Runs a fixed sequence of checks covering path extraction, FileEntry parsing, filtering,
 * formatting, sorting, relative paths, day clamping, text and xlsx export, and folder scanning. It
 * then prints a report and returns 0 when nothing failed and 1 otherwise. Every check goes through
 * ResultLog.Record, which appends a pass or fail line and counts failures. All checks share one
 * try block, so an exception skips the remaining checks and counts as one more failure. The
 * temporary export and scan folders are deleted in finally blocks whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace FileScanning {
    public static class SelfTest {
        public static int Run(string[] args) {
            var log = new ResultLog();
            // Verbose mode is on when any argument equals the StringDecoder.GetString174 value.
            // Its only effect is adding full exception text to the report.
            var verbose = args != null && Array.IndexOf(args, StringDecoding.StringDecoder.GetString174()) >= 0;
            // Lines must exist before the first check, because Record adds to it without testing
            // for null.
            log.Lines = new List<string>();
            log.FailureCount = 0;
            // The check arguments are the check's name, its pass condition, and detail text that
            // is shown after the name only when non-empty.
            Action<string, bool, string> check = log.Record;

            try {
                // Two exact paths must appear among the extracted entries, some entry must start
                // with a given prefix, and no entry may contain a given substring.
                var extracted = PathListing.ExtractPaths(StringDecoding.StringDecoder.GetString175());
                check(StringDecoding.StringDecoder.GetString176(), extracted.Any(entry => entry.FullPath() == StringDecoding.StringDecoder.GetString258()), String.Empty);
                check(StringDecoding.StringDecoder.GetString177(), extracted.Any(entry => entry.FullPath() == StringDecoding.StringDecoder.GetString259()), String.Empty);
                check(StringDecoding.StringDecoder.GetString178(), extracted.Any(entry => entry.FullPath().StartsWith(StringDecoding.StringDecoder.GetString260(), StringComparison.Ordinal)), String.Empty);
                check(StringDecoding.StringDecoder.GetString179(), !extracted.Any(entry => entry.FullPath().Contains(StringDecoding.StringDecoder.GetString261())), String.Empty);

                var parsed = FileEntry.FromPath(StringDecoding.StringDecoder.GetString180());
                // The value actually produced is passed as the detail, so a failing line shows
                // what parsing returned.
                check(StringDecoding.StringDecoder.GetString181(), parsed.FileName() == StringDecoding.StringDecoder.GetString182(), parsed.FileName());
                check(StringDecoding.StringDecoder.GetString183(), parsed.NameWithoutExtension() == StringDecoding.StringDecoder.GetString184(), parsed.NameWithoutExtension());
                check(StringDecoding.StringDecoder.GetString185(), parsed.Extension() == StringDecoding.StringDecoder.GetString186(), parsed.Extension());
                check(StringDecoding.StringDecoder.GetString187(), parsed.DirectoryName() == StringDecoding.StringDecoder.GetString188(), parsed.DirectoryName());

                var entries = new List<FileEntry> { FileEntry.FromPath(StringDecoding.StringDecoder.GetString189()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString190()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString191()) };
                // A keyword filter over the three entries is expected to keep exactly two of them.
                var nameCriteria = new FilterCriteria();
                nameCriteria.Keyword(StringDecoding.StringDecoder.GetString192());
                var byName = PathListing.FilterPaths(entries, nameCriteria, CancellationToken.None);
                check(StringDecoding.StringDecoder.GetString193(), byName.Count == 2, byName.Count.ToString());

                var extensionCriteria = new FilterCriteria();
                // An extension whitelist is expected to keep exactly one entry, identified by its
                // file name.
                extensionCriteria.ExtensionWhitelist(StringDecoding.StringDecoder.GetString194());
                var byExtension = PathListing.FilterPaths(entries, extensionCriteria, CancellationToken.None);
                check(StringDecoding.StringDecoder.GetString195(), byExtension.Count == 1 && byExtension[0].FileName() == StringDecoding.StringDecoder.GetString196(), byExtension.Count.ToString());

                // The first path is reused from the entries list. With default options, these
                // three entries are expected to format to two lines.
                var mixed = new List<FileEntry> { FileEntry.FromPath(StringDecoding.StringDecoder.GetString189()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString197()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString198()) };
                var defaultOptions = new ScanOptions();
                var defaultLines = PathListing.FormatPaths(mixed, defaultOptions, CancellationToken.None);
                check(StringDecoding.StringDecoder.GetString199(), defaultLines.Count == 2, defaultLines.Count.ToString());

                // A fresh ScanOptions is edited through its live Fields list so that only the file
                // name is output. Three lines are expected, and the first must match a given name.
                var customOptions = new ScanOptions();
                customOptions.Fields().Clear();
                customOptions.Fields().Add(OutputField.FileName);
                var customLines = PathListing.FormatPaths(entries, customOptions, CancellationToken.None);
                check(StringDecoding.StringDecoder.GetString200(), customLines.Count == 3 && customLines[0] == StringDecoding.StringDecoder.GetString201(), String.Join(StringDecoding.StringDecoder.GetString202(), customLines));

                var sorted = new List<FileEntry> { FileEntry.FromPath(StringDecoding.StringDecoder.GetString203()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString204()), FileEntry.FromPath(StringDecoding.StringDecoder.GetString205()) };
                // SortPaths reorders the list in place, so the check reads positions 0 to 2
                // afterwards and joins the names as detail.
                PathListing.SortPaths(sorted, SortMode.NameAscending, CancellationToken.None);
                check(StringDecoding.StringDecoder.GetString206(), sorted[0].FileName() == StringDecoding.StringDecoder.GetString207() && sorted[1].FileName() == StringDecoding.StringDecoder.GetString208() && sorted[2].FileName() == StringDecoding.StringDecoder.GetString209(), String.Join(StringDecoding.StringDecoder.GetString202(), sorted.Select(entry => entry.FileName())));

                var nested = FileEntry.FromPath(StringDecoding.StringDecoder.GetString210());
                // The relative-path result is compared with an expected string and also shown as
                // detail.
                check(StringDecoding.StringDecoder.GetString211(), nested.GetRelativePath(StringDecoding.StringDecoder.GetString212()) == StringDecoding.StringDecoder.GetString213(), nested.GetRelativePath(StringDecoding.StringDecoder.GetString212()));
                // With the flag false, 120 must clamp to 50 while 12 stays 12. With the flag true,
                // 120 must stay 120.
                check(StringDecoding.StringDecoder.GetString214(), LicenseService.ClampDays(120, false) == 50, LicenseService.ClampDays(120, false).ToString());
                check(StringDecoding.StringDecoder.GetString215(), LicenseService.ClampDays(120, true) == 120, LicenseService.ClampDays(120, true).ToString());
                check(StringDecoding.StringDecoder.GetString216(), LicenseService.ClampDays(12, false) == 12, LicenseService.ClampDays(12, false).ToString());

                var lines = new List<String> { StringDecoding.StringDecoder.GetString217(), StringDecoding.StringDecoder.GetString218() };
                // For the same two lines, Text output must contain the first line, Csv output must
                // contain a given string, and Json output must start with a given string.
                check(StringDecoding.StringDecoder.GetString219(), ListExporter.BuildText(lines, ExportFormat.Text).Contains(StringDecoding.StringDecoder.GetString217()), String.Empty);
                check(StringDecoding.StringDecoder.GetString220(), ListExporter.BuildText(lines, ExportFormat.Csv).Contains(StringDecoding.StringDecoder.GetString221()), String.Empty);
                check(StringDecoding.StringDecoder.GetString222(), ListExporter.BuildText(lines, ExportFormat.Json).StartsWith(StringDecoding.StringDecoder.GetString51()), String.Empty);

                // The first eight characters of a new GUID, formatted with the
                // StringDecoder.GetString15 specifier, keep each run's folder name distinct.
                var exportFolder = Path.Combine(Path.GetTempPath(), StringDecoding.StringDecoder.GetString223() + Guid.NewGuid().ToString(StringDecoding.StringDecoder.GetString15()).Substring(0, 8));
                Directory.CreateDirectory(exportFolder);
                try {
                    var exportFile = Path.Combine(exportFolder, StringDecoding.StringDecoder.GetString224());
                    ListExporter.Export(exportFile, lines, ExportFormat.Xlsx);
                    // An xlsx file is a ZIP package, so its first two bytes must be 0x50 0x4B. The
                    // file is also expected to be larger than 1000 bytes.
                    var header = File.ReadAllBytes(exportFile).Take(2).ToArray();
                    check(StringDecoding.StringDecoder.GetString225(), header[0] == 0x50 && header[1] == 0x4B, header[0].ToString(StringDecoding.StringDecoder.GetString136()) + header[1].ToString(StringDecoding.StringDecoder.GetString136()));
                    check(StringDecoding.StringDecoder.GetString226(), new FileInfo(exportFile).Length > 1000, new FileInfo(exportFile).Length.ToString());
                } finally {
                    // Deletion errors are swallowed so that cleanup cannot add failures or replace
                    // an earlier exception.
                    try {
                        Directory.Delete(exportFolder, true);
                    } catch { }
                }

                var scanFolder = Path.Combine(Path.GetTempPath(), StringDecoding.StringDecoder.GetString227() + Guid.NewGuid().ToString(StringDecoding.StringDecoder.GetString15()).Substring(0, 8));
                try {
                    var collector = new ResultCollector();
                    // Three nested folder levels are created, with one file at the top and one
                    // file in each level, four files in all.
                    Directory.CreateDirectory(Path.Combine(scanFolder, StringDecoding.StringDecoder.GetString228(), StringDecoding.StringDecoder.GetString229(), StringDecoding.StringDecoder.GetString230()));
                    File.WriteAllText(Path.Combine(scanFolder, StringDecoding.StringDecoder.GetString231()), StringDecoding.StringDecoder.GetString232());
                    File.WriteAllText(Path.Combine(scanFolder, StringDecoding.StringDecoder.GetString228(), StringDecoding.StringDecoder.GetString233()), StringDecoding.StringDecoder.GetString232());
                    File.WriteAllText(Path.Combine(scanFolder, StringDecoding.StringDecoder.GetString228(), StringDecoding.StringDecoder.GetString229(), StringDecoding.StringDecoder.GetString234()), StringDecoding.StringDecoder.GetString232());
                    File.WriteAllText(Path.Combine(scanFolder, StringDecoding.StringDecoder.GetString228(), StringDecoding.StringDecoder.GetString229(), StringDecoding.StringDecoder.GetString230(), StringDecoding.StringDecoder.GetString235()), StringDecoding.StringDecoder.GetString232());
                    // Each batch list is assigned just before its scan, because the Collect
                    // methods add to it without testing for null.
                    collector.FirstBatch = new List<FileEntry>();
                    // This is the scanner's own options type, not the ScanOptions in this
                    // namespace. A depth of 64 and a limit of 1000 exceed the tree, so the stats
                    // must count all four files.
                    var deepOptions = new FileScanner.ScanOptions();
                    deepOptions.SetRecurse(true);
                    deepOptions.SetMaxDepth(64);
                    deepOptions.SetMaxItems(1000);
                    var deepStats = FileScanner.ScanPaths(
                        scanFolder,
                        deepOptions,
                        collector.CollectFirst,
                        CancellationToken.None
                    );
                    check(StringDecoding.StringDecoder.GetString236(), deepStats.GetFileCount() == 4, deepStats.GetFileCount().ToString());
                    collector.SecondBatch = new List<FileEntry>();
                    var shallowOptions = new FileScanner.ScanOptions();
                    shallowOptions.SetRecurse(true);
                    // Depth 1 is expected to deliver exactly two entries to the callback.
                    shallowOptions.SetMaxDepth(1);
                    shallowOptions.SetMaxItems(1000);
                    FileScanner.ScanPaths(
                        scanFolder,
                        shallowOptions,
                        collector.CollectSecond,
                        CancellationToken.None
                    );
                    check(StringDecoding.StringDecoder.GetString237(), collector.SecondBatch.Count == 2, collector.SecondBatch.Count.ToString());
                    collector.ThirdBatch = new List<FileEntry>();
                    var limitedOptions = new FileScanner.ScanOptions();
                    limitedOptions.SetRecurse(true);
                    limitedOptions.SetMaxDepth(64);
                    // A limit of 2 must deliver exactly two entries and set the truncated flag.
                    // The detail joins the count and the flag.
                    limitedOptions.SetMaxItems(2);
                    var limitedStats = FileScanner.ScanPaths(
                        scanFolder,
                        limitedOptions,
                        collector.CollectThird,
                        CancellationToken.None
                    );
                    check(StringDecoding.StringDecoder.GetString238(), collector.ThirdBatch.Count == 2 && limitedStats.GetTruncated(), collector.ThirdBatch.Count.ToString() + StringDecoding.StringDecoder.GetString239() + limitedStats.GetTruncated());
                } finally {
                    try {
                        Directory.Delete(scanFolder, true);
                    } catch { }
                }
            } catch (Exception ex) {
                // Any exception counts as one failure. Its message is always logged, and its full
                // text is logged only in verbose mode.
                log.FailureCount++;
                log.Lines.Add(StringDecoding.StringDecoder.GetString240() + ex.Message);
                if (verbose)
                    log.Lines.Add(ex.ToString());
            }

            log.Lines.Add(String.Empty);
            // The summary is the StringDecoder.GetString31 text when nothing failed. Otherwise it
            // is the failure count followed by the StringDecoder.GetString30 text.
            log.Lines.Add(log.FailureCount == 0 ? StringDecoding.StringDecoder.GetString31() : log.FailureCount.ToString() + StringDecoding.StringDecoder.GetString30());
            // The console gets a blank line and two heading lines before the collected lines.
            Console.WriteLine();
            Console.WriteLine(StringDecoding.StringDecoder.GetString241());
            Console.WriteLine(StringDecoding.StringDecoder.GetString33());
            foreach (var line in log.Lines)
                Console.WriteLine(line);
            // The process exit code is 0 only when no check failed and no exception occurred.
            return log.FailureCount == 0 ? 0 : 1;
        }

        /// <summary>
        /// The fields are public and are not initialized here. Run assigns both before the first
        /// Record call.
        /// </summary>
        sealed class ResultLog {
            public List<string> Lines;
            public int FailureCount;

            public void Record(
                string name,
                bool passed,
                string detail) {
                // The line starts with one of two prefixes chosen by the result, then the name,
                // then the detail after a separator when the detail is non-empty. Only a failure
                // increments the count.
                Lines.Add((passed ? StringDecoding.StringDecoder.GetString256() : StringDecoding.StringDecoder.GetString255()) + name + (String.IsNullOrEmpty(detail) ? String.Empty : StringDecoding.StringDecoder.GetString257() + detail));
                if (!passed)
                    FailureCount++;
            }
        }

        /// <summary>
        /// Keeps one list per scan so that each scan's callback results stay separate.
        /// </summary>
        sealed class ResultCollector {
            public List<FileEntry> FirstBatch;

            public void CollectFirst(
                FileEntry entry) => FirstBatch.Add(entry);

            public List<FileEntry> SecondBatch;

            public void CollectSecond(
                FileEntry entry) => SecondBatch.Add(entry);

            public List<FileEntry> ThirdBatch;
            public void CollectThird(
                FileEntry entry) => ThirdBatch.Add(entry);
        }
    }
}
