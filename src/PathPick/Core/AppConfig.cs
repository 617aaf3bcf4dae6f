/*
 * Holds the user settings with their defaults and turns the filter and output groups into the
 * FilterCriteria and ScanOptions objects that PathListing consumes. ToFilterSpec and ToOutputSpec
 * copy the current values each time they are called, so setting a property later does not reach
 * objects already built.
 */
using System.Collections.Generic;
using FileScanning;
using PathPick.Localization;

namespace PathPick.Core
{
    // 用户设置：由 ConfigStore 存成 JSON。默认值让第一次启动就能直接用。
    public sealed class AppConfig
    {
        public string Language { get; set; } = Lang.Auto;

        // ----- 授权 / 试用（LicenseService 读写） -----
        public string LicenseKey { get; set; }
        public string LicenseEmail { get; set; }
        public string LicenseExpireUtc { get; set; }
        public string LicensePlanKey { get; set; }
        public string LicenseLastCheckUtc { get; set; }
        public string LicenseInvalidUtc { get; set; }
        public string TrialStartUtc { get; set; }
        public int TrialDaysUsed { get; set; }

        // ----- 输出 -----
        public bool OutFullPath { get; set; } = true;
        public bool OutNameWithExt { get; set; }
        public bool OutNameNoExt { get; set; }
        public bool OutParent { get; set; }
        public bool OutRelative { get; set; }
        public string RelativeBase { get; set; }
        public bool StripQuotes { get; set; } = true;
        public bool TrimSpace { get; set; } = true;
        public bool RemoveDuplicates { get; set; } = true;
        public bool IgnoreCaseForDuplicates { get; set; } = true;
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// Tab is the default between output fields, so full path plus name gives C:\a\b.txt, a
        /// tab, then b.txt.
        /// </summary>
        public string Separator { get; set; } = "\t";

        // ----- 筛选 / 排序 -----
        public string Keyword { get; set; }
        public bool RegexMode { get; set; }
        public bool MatchCase { get; set; }
        public string ExtensionWhitelist { get; set; }
        public string ExtensionBlacklist { get; set; }
        public bool FilesOnly { get; set; }
        public bool FoldersOnly { get; set; }
        public SortMode Sort { get; set; } = SortMode.None;

        // ----- 扫描 -----
        public bool IncludeSubdirectories { get; set; } = true;
        public bool IncludeFolders { get; set; }
        /// <summary>
        /// MaxDepth and MaxItems default to 64 levels and 100000 items; neither is part of the
        /// specs built below.
        /// </summary>
        public int MaxDepth { get; set; } = 64;
        public int MaxItems { get; set; } = 100000;

        public ExportFormat ExportFormat { get; set; } = ExportFormat.Text;

        /// <summary>
        /// Turns a missing config into one holding all the defaults above, with a single call.
        /// </summary>
        public static AppConfig Ensure(AppConfig config)
        {
            return config ?? new AppConfig();
        }

        // 交给 PathListing.FilterPaths 的筛选条件。
        public FilterCriteria ToFilterSpec()
        {
            // MinSize and MaxSize are not set here, so the FilterCriteria defaults of 0 and -1
            // apply and the filter never limits by size; Sort is not part of the criteria either.
            var criteria = new FilterCriteria();
            criteria.Keyword(Keyword);
            criteria.RegexMode(RegexMode);
            criteria.MatchCase(MatchCase);
            criteria.ExtensionWhitelist(ExtensionWhitelist);
            criteria.ExtensionBlacklist(ExtensionBlacklist);
            criteria.FilesOnly(FilesOnly);
            criteria.FoldersOnly(FoldersOnly);
            return criteria;
        }

        // 交给 PathListing.FormatPaths 的输出选项；字段顺序同窗口里的勾选顺序。
        public ScanOptions ToOutputSpec()
        {
            // RootName and Size can never be selected from this config, since only these five
            // flags add fields; with all five off the list is empty.
            var fields = new List<OutputField>();
            if (OutFullPath) fields.Add(OutputField.FullPath);
            if (OutNameWithExt) fields.Add(OutputField.FileName);
            if (OutNameNoExt) fields.Add(OutputField.NameWithoutExtension);
            if (OutParent) fields.Add(OutputField.DirectoryName);
            if (OutRelative) fields.Add(OutputField.RelativePath);

            var options = new ScanOptions();
            options.Fields(fields);
            options.StripQuotes(StripQuotes);
            options.TrimSpace(TrimSpace);
            options.RemoveDuplicates(RemoveDuplicates);
            options.IgnoreCaseForDuplicates(IgnoreCaseForDuplicates);
            options.RelativeBase(RelativeBase);
            options.Prefix(Prefix);
            options.Suffix(Suffix);
            options.Separator(Separator);
            return options;
        }
    }
}
