/*
 * Turns free text into file entries and then filters, sorts and formats them into output lines.
 * ExtractPaths runs three patterns over the text, cleans each hit with CleanPath, keeps those
 * LooksLikePath accepts and drops case-insensitive repeats. FilterPaths and FormatPaths each build
 * a new list and skip null entries and entries that carry a BasePath, while SortPaths reorders the
 * given list in place. All three take a cancellation token; FilterPaths and FormatPaths check it
 * per entry, SortPaths only once the sort is done.
 */
namespace FileScanning
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Threading;

    public static class PathListing
    {
        /// <summary>
        /// 从文本中抽取路径：按几种模式匹配候选，清理后只保留像路径的结果，
        /// 并忽略大小写去重。
        /// </summary>
        public static List<FileEntry> ExtractPaths(string text)
        {
            // Null, empty or whitespace-only text yields an empty list rather than null, so
            // callers can iterate the result directly.
            List<FileEntry> entries = new List<FileEntry>();
            if (string.IsNullOrWhiteSpace(text)) { return entries; }

            // Keys are the cleaned paths compared ignoring case, so C:\Data\A.txt and
            // c:\data\a.txt found by different patterns become one entry, the first one seen.
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<string> candidates = new List<string>();

            // All rooted matches are collected before any quoted or fallback ones, so the result
            // follows pattern order first and text position second; the same named group is read
            // from every pattern's matches.
            foreach (Match match in RootedPathRegex.Matches(text)) { candidates.Add(match.Groups[StringDecoding.StringDecoder.GetString166()].Value); }
            foreach (Match match in QuotedPathRegex.Matches(text)) { candidates.Add(match.Groups[StringDecoding.StringDecoder.GetString166()].Value); }
            foreach (Match match in FallbackPathRegex.Matches(text)) { candidates.Add(match.Groups[StringDecoding.StringDecoder.GetString166()].Value); }

            foreach (string candidate in candidates)
            {
                string path = CleanPath(candidate);
                // Duplicates are judged on the cleaned form, so the same path written with
                // trailing punctuation, or with forward slashes after the drive, counts once.
                if (path != null && LooksLikePath(path) && seen.Add(path))
                {
                    entries.Add(FileEntry.FromPath(path));
                }
            }
            return entries;
        }

        /// <summary>
        /// The four patterns are built once per process; Compiled trades a slower first use for
        /// faster matching on every later call.
        /// </summary>
        private static readonly Regex FallbackPathRegex = new Regex(
            StringDecoding.StringDecoder.GetString170(),
            RegexOptions.CultureInvariant | RegexOptions.Compiled);

        private static readonly Regex QuotedPathRegex = new Regex(
            StringDecoding.StringDecoder.GetString171(),
            RegexOptions.CultureInvariant | RegexOptions.Compiled);

        private static readonly Regex ListSeparatorRegex = new Regex(
            StringDecoding.StringDecoder.GetString172(), RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex RootedPathRegex = new Regex(
            StringDecoding.StringDecoder.GetString173(), RegexOptions.CultureInvariant | RegexOptions.Compiled);

        /// <summary>
        /// Trims the candidate, cuts it at the first list separator match, strips trailing
        /// punctuation and quotes and rewrites slashes after a drive prefix; null input is treated
        /// as empty, so a string always comes back.
        /// </summary>
        private static string CleanPath(string raw)
        {
            string path = (raw ?? string.Empty).Trim();

            // 截到分隔符之前
            System.Text.RegularExpressions.Match match = ListSeparatorRegex.Match(path);
            // Everything from the separator match onward is dropped, so a match at index 0 leaves
            // an empty string, which LooksLikePath then rejects as shorter than four characters.
            if (match.Success) { path = path.Substring(0, match.Index); }

            // 去掉尾部的标点与引号
            path = path.TrimEnd(';', ',', '.', ':', '\'', '”', '’');

            // 盘符后的分隔符统一，其余正斜杠换成反斜杠
            if (path.Length >= 3 && path[1] == ':' && (path[2] == '/' || path[2] == '\\'))
            {
                // Only text starting like C:/ or C:\ is touched: the first two characters are kept
                // as written and every forward slash after the third character becomes a
                // backslash, so C:/Data/a.txt ends in Data\a.txt after the new separator; UNC or
                // other text passes through unchanged.
                path = path.Substring(0, 2) + StringDecoding.StringDecoder.GetString167() + path.Substring(3).Replace('/', '\\');
            }
            return path;
        }

        /// <summary>
        /// 判断是否像路径：须以盘符或 UNC 起头，且不含通配符。
        /// Windows 路径允许内部含空格，故不能用「含空白即丢弃」。
        /// </summary>
        private static bool LooksLikePath(string path)
        {
            // Four characters is the shortest accepted form, drive letter, colon, separator and
            // one name character such as C:\a; a bare root like C:\ is refused.
            if (path.Length < 4) { return false; }

            bool hasDrive = path.Length >= 3 && char.IsLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
            // A UNC path needs two leading backslashes and at least five characters; forward-slash
            // forms like //server are refused, because CleanPath converts slashes only after a
            // drive prefix.
            bool isUnc = path.Length >= 5 && path[0] == '\\' && path[1] == '\\';
            if (!hasDrive && !isUnc) { return false; }

            // Paths starting with this fixed prefix are refused even when they otherwise qualify;
            // the comparison is ordinal, so case matters.
            if (path.StartsWith(StringDecoding.StringDecoder.GetString168(), StringComparison.Ordinal)) { return false; }

            // 路径里禁用 * 与 ?；含这些的只可能是匹配模式
            foreach (char c in path)
            {
                if (c == '*' || c == '?') { return false; }
            }
            return true;
        }

        // -------------------- 结果过滤 --------------------

        /// <summary>
        /// 按条件过滤结果（扩展名白名单与排除、正则或文本搜索、文件/文件夹筛选、大小范围）。
        /// 不改原列表，返回新列表。
        /// </summary>
        public static List<FileEntry> FilterPaths(IEnumerable<FileEntry> entries, FilterCriteria criteria, CancellationToken token)
        {
            // A null list gives an empty result, and a null criteria object is replaced by
            // defaults, which let through every entry that is not null and has no BasePath.
            List<FileEntry> result = new List<FileEntry>();
            if (entries == null) { return result; }
            criteria = criteria ?? new FilterCriteria();

            // 正则预编译一次，不在循环里重复编译
            Regex regex = null;
            // The regex is built only in regex mode with a non-blank keyword and uses the keyword
            // untrimmed, whereas the plain search below uses the trimmed keyword.
            if (criteria.RegexMode() && !string.IsNullOrWhiteSpace(criteria.Keyword()))
            {
                try
                {
                    RegexOptions options = RegexOptions.CultureInvariant | RegexOptions.Compiled;
                    if (!criteria.MatchCase()) { options |= RegexOptions.IgnoreCase; }
                    regex = new Regex(criteria.Keyword(), options);
                }
                catch
                {
                    // With regex left null the loop falls back to a plain substring search on the
                    // same keyword, so an invalid pattern such as ( still filters as literal text.
                    regex = null; // 非法正则时忽略，避免整列表报错
                }
            }

            // Each set is null when its text is blank, and null means that check is skipped rather
            // than matching nothing.
            HashSet<string> includeExtensions = ParseExtensionSet(criteria.ExtensionWhitelist());
            HashSet<string> excludeExtensions = ParseExtensionSet(criteria.ExtensionBlacklist());
            string search = criteria.Keyword() == null ? string.Empty : criteria.Keyword().Trim();
            // MatchCase drives both the regex options above and this comparison, so the two search
            // paths agree on case.
            StringComparison comparison = criteria.MatchCase() ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            foreach (FileEntry entry in entries)
            {
                token.ThrowIfCancellationRequested();
                // Entries that carry a BasePath are left out of the result, the same rule
                // FormatPaths applies.
                if (entry == null || !string.IsNullOrEmpty(entry.BasePath())) { continue; }

                // Setting both FilesOnly and FoldersOnly excludes every entry, since each entry
                // fails one of the two tests.
                if (criteria.FilesOnly() && entry.IsDirectory()) { continue; }      // 只看文件
                if (criteria.FoldersOnly() && !entry.IsDirectory()) { continue; }   // 只看文件夹

                // The whitelist is tested before the blacklist, so an extension in both lists is
                // excluded; an entry with no extension normalizes to an empty string, which no set
                // contains, so any whitelist drops it.
                if (includeExtensions != null && !includeExtensions.Contains(NormalizeExtension(entry.Extension()))) { continue; }
                if (excludeExtensions != null && excludeExtensions.Contains(NormalizeExtension(entry.Extension()))) { continue; }

                // Both bounds are inclusive: with MinSize 100 and MaxSize 200, sizes 100 and 200
                // pass while 99 and 201 are skipped; MinSize 0 or below and MaxSize below 0 mean
                // no bound.
                if (criteria.MinSize() > 0 && entry.Size() < criteria.MinSize()) { continue; }
                if (criteria.MaxSize() >= 0 && entry.Size() > criteria.MaxSize()) { continue; }

                if (search.Length > 0)
                {
                    // The search runs on the full path, not just the file name, so a keyword like
                    // Data keeps every file under C:\Data.
                    if (regex != null)
                    {
                        if (!regex.IsMatch(entry.FullPath())) { continue; }
                    }
                    else
                    {
                        if (entry.FullPath().IndexOf(search, comparison) < 0) { continue; }
                    }
                }
                result.Add(entry);
            }
            return result;
        }

        /// <summary>
        /// Splits on commas, semicolons, spaces and line breaks, normalizes each part and returns
        /// null when nothing usable remains, e.g. for the text " ; , ".
        /// </summary>
        private static HashSet<string> ParseExtensionSet(string list)
        {
            if (string.IsNullOrWhiteSpace(list)) { return null; }
            HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            char[] separators = { ',', ';', ' ', '\r', '\n' };
            foreach (string part in list.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                string extension = NormalizeExtension(part);
                if (extension.Length > 0) { set.Add(extension); }
            }
            return set.Count > 0 ? set : null;
        }

        /// <summary>
        /// Adds the fixed prefix to text that does not start with a dot and lowercases with the
        /// invariant culture, so list entries and entry extensions meet in one form; null or blank
        /// input gives an empty string.
        /// </summary>
        private static string NormalizeExtension(string extension)
        {
            string value = (extension ?? string.Empty).Trim();
            if (value.Length > 0 && value[0] != '.') { value = StringDecoding.StringDecoder.GetString169() + value; }
            return value.ToLowerInvariant();
        }

        // -------------------- 排序 --------------------

        /// <summary>按指定方式排序结果列表（路径、文件名或自然数顺序）。</summary>
        public static void SortPaths(List<FileEntry> entries, SortMode mode, CancellationToken token)
        {
            // Null lists, lists of fewer than two items and SortMode.None return untouched,
            // without checking the token.
            if (entries == null || entries.Count < 2 || mode == SortMode.None) { return; }

            switch (mode)
            {
                case SortMode.PathAscending:
                    // List.Sort is not stable, so entries whose keys compare equal, such as one
                    // file name in two folders under name sorting, can end up in either order.
                    entries.Sort((x, y) => string.Compare(x.FullPath(), y.FullPath(), StringComparison.OrdinalIgnoreCase));
                    break;
                case SortMode.PathDescending:
                    entries.Sort((x, y) => string.Compare(y.FullPath(), x.FullPath(), StringComparison.OrdinalIgnoreCase));
                    break;
                case SortMode.NameAscending:
                    entries.Sort((x, y) => string.Compare(x.FileName(), y.FileName(), StringComparison.OrdinalIgnoreCase));
                    break;
                case SortMode.NameDescending:
                    entries.Sort((x, y) => string.Compare(y.FileName(), x.FileName(), StringComparison.OrdinalIgnoreCase));
                    break;
                case SortMode.NaturalAscending:
                    entries.Sort((x, y) => NaturalCompare(x.FullPath(), y.FullPath()));
                    break;
                case SortMode.NaturalDescending:
                    entries.Sort((x, y) => NaturalCompare(y.FullPath(), x.FullPath()));
                    break;
            }
            // The token is checked only after the sort finishes, so a long sort runs to its end
            // and then throws if cancellation was requested meanwhile.
            token.ThrowIfCancellationRequested();
        }

        /// <summary>自然数排序比较：连续数字段按值比较（"2" &lt; "10"），其余字符大小写不敏感逐个比较。</summary>
        private static int NaturalCompare(string left, string right)
        {
            left = left ?? string.Empty;
            right = right ?? string.Empty;
            // Separate indexes are kept for the two strings because a digit run can have a
            // different length on each side.
            int i = 0, j = 0;
            while (i < left.Length && j < right.Length)
            {
                if (char.IsDigit(left[i]) && char.IsDigit(right[j]))
                {
                    int leftEnd = i; while (leftEnd < left.Length && char.IsDigit(left[leftEnd])) { leftEnd++; }
                    int rightEnd = j; while (rightEnd < right.Length && char.IsDigit(right[rightEnd])) { rightEnd++; }
                    // Leading zeros are removed, so 007 and 7 compare equal here and the
                    // comparison goes on after both runs.
                    string leftDigits = left.Substring(i, leftEnd - i).TrimStart('0');
                    string rightDigits = right.Substring(j, rightEnd - j).TrimStart('0');
                    // A longer run of significant digits is the larger number: for file2 against
                    // file10 the runs 2 and 10 differ in length, so file2 sorts first without
                    // parsing the digits, which also means very long runs cannot overflow.
                    if (leftDigits.Length != rightDigits.Length) { return leftDigits.Length.CompareTo(rightDigits.Length); }
                    // 等长数字段按序数比较
                    int digitsResult = string.CompareOrdinal(leftDigits, rightDigits);
                    if (digitsResult != 0) { return digitsResult; }
                    i = leftEnd; j = rightEnd;
                }
                else
                {
                    char leftChar = char.ToLowerInvariant(left[i]);
                    char rightChar = char.ToLowerInvariant(right[j]);
                    if (leftChar != rightChar) { return leftChar.CompareTo(rightChar); }
                    i++; j++;
                }
            }
            // When one string runs out, total lengths decide; for a07 against a7 the digit runs
            // tie, so lengths 3 and 2 decide and a7 sorts first.
            return left.Length.CompareTo(right.Length);
        }

        // -------------------- 路径格式化 --------------------

        /// <summary>按字段组装每行输出，可加前后缀、去引号、去空白与去重。</summary>
        public static List<string> FormatPaths(IEnumerable<FileEntry> entries, ScanOptions options, CancellationToken token)
        {
            List<string> lines = new List<string>();
            if (entries == null) { return lines; }
            options = options ?? new ScanOptions();

            // Duplicates are judged on the final line, prefix and suffix included, folding case
            // per IgnoreCaseForDuplicates; the first occurrence is kept.
            HashSet<string> seen = new HashSet<string>(options.IgnoreCaseForDuplicates() ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            string prefix = options.Prefix() ?? string.Empty;
            string suffix = options.Suffix() ?? string.Empty;
            // A null separator falls back to a fixed default.
            string separator = options.Separator() ?? StringDecoding.StringDecoder.GetString37();

            foreach (FileEntry entry in entries)
            {
                token.ThrowIfCancellationRequested();
                if (entry == null || !string.IsNullOrEmpty(entry.BasePath())) { continue; }

                // Fields appear in the order options.Fields lists them; an empty list makes every
                // line just prefix plus suffix, which duplicate removal then collapses to a single
                // line.
                string[] parts = new string[options.Fields().Count];
                for (int i = 0; i < options.Fields().Count; i++)
                {
                    parts[i] = FormatField(entry, options.Fields()[i], options);
                }

                string line = string.Join(separator, parts);
                // Quotes and then spaces are trimmed from the ends of the joined line, not from
                // each field, so for a line with a leading space before "C:\a" only the trailing
                // quote goes and "C:\a remains after TrimSpace.
                if (options.StripQuotes()) { line = line.Trim('"'); }
                if (options.TrimSpace()) { line = line.Trim(); }
                // Prefix and suffix are added after trimming, so their own spaces and quotes
                // survive.
                line = prefix + line + suffix;

                if (options.RemoveDuplicates() && !seen.Add(line)) { continue; }
                lines.Add(line);
            }
            return lines;
        }

        private static string FormatField(FileEntry entry, OutputField field, ScanOptions options)
        {
            switch (field)
            {
                case OutputField.FullPath: return entry.FullPath();
                case OutputField.FileName: return entry.FileName();
                case OutputField.NameWithoutExtension: return entry.NameWithoutExtension();
                case OutputField.DirectoryName: return entry.DirectoryName();
                // The relative path is computed against options.RelativeBase, which AppConfig
                // passes through unchanged and which may be null.
                case OutputField.RelativePath: return entry.GetRelativePath(options.RelativeBase());
                case OutputField.RootName: return entry.RootName();
                // Sizes are written as plain invariant-culture integers such as 1536, with no unit
                // or digit grouping.
                case OutputField.Size: return entry.Size().ToString(CultureInfo.InvariantCulture);
                // Any other enum value falls back to the full path.
                default: return entry.FullPath();
            }
        }
    }
}
