/*
 * Keeps every interface string of the app in one dictionary per language and decides which
 * dictionary to read. The static constructor detects the system UI language, fills the tables
 * through Build and Extras, and starts the interface in the detected language. Initialize later
 * applies the saved preference, which Normalize reduces to Auto or one of six codes. Get and F
 * read from the table that Table picks for the current language, falling back to English and then
 * to the key itself. Map turns any culture name into one of the six codes, and DisplayName gives
 * each code its label for the language picker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PathPick.Localization
{
    //界面语言。六种：中文、英文、日语、德语、法语、西班牙语，外加“自动”。 自动 直接跟系统语言，系统不在支持范围内才回退英文。
    //文案集中在这里，不分散在各个窗口里——以后改一句话只改一个地方，也不会漏翻译。
    public static class Lang
    {
        // “自动”是虚的：它代表跟随系统，真正的界面永远是下面六种真语言之一。
        public const string Auto = "auto";

        /// <summary>
        /// Codes are full culture names so that Initialize can pass them to
        /// CultureInfo.GetCultureInfo. Map and Normalize only ever return these six constants (plus
        /// Auto for Normalize), which keeps Current, Table and IsChinese within the same closed
        /// set.
        /// </summary>
        public const string Chinese = "zh-CN";
        public const string English = "en-US";
        public const string Japanese = "ja-JP";
        public const string German = "de-DE";
        public const string French = "fr-FR";
        public const string Spanish = "es-ES";

        // 选项顺序：{语言码, 在下拉框里显示的名字}。
        public static readonly string[][] Options = new[]
        {
            new[] { Auto,      "Auto" },
            new[] { Chinese,   "中文" },
            new[] { English,   "English" },
            new[] { Japanese,  "日本語" },
            new[] { German,    "Deutsch" },
            new[] { French,    "Français" },
            new[] { Spanish,   "Español" },
        };

        // 每种语言各一张表。英文是兜底，所以只要写进去的 key 都有译文。
        private static readonly Dictionary<string, string> Zh = new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// The English table is the one Get falls back to after the current language's table
        /// misses, so a key written only by Add still shows English text in Japanese, German,
        /// French or Spanish. Like the others, it uses an ordinal comparer, so keys are
        /// case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, string> En = new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// Ja, De, Fr and Es are filled only by Ex and are never searched as a fallback. A key that
        /// Extras skips, such as App_Name, simply has no entry in them.
        /// </summary>
        private static readonly Dictionary<string, string> Ja = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> De = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> Fr = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> Es = new Dictionary<string, string>(StringComparer.Ordinal);

        // _preference 是用户在设置里选的（可能是“自动”）；_current 是界面此刻真正用的语言。
        private static string _preference = Auto;
        /// <summary>
        /// Callers never see this starting value directly, because the static constructor
        /// overwrites it with the detected system language before any member of Lang can be used.
        /// </summary>
        private static string _current = English;
        /// <summary>
        /// Captured once, from the UI culture at the moment the class is first touched. Initialize
        /// later rewrites CurrentUICulture, so reading the culture again would return the chosen
        /// language instead. This copy is what lets a switch back to Auto return to the real system
        /// language. Example: system fr-FR, Initialize("de-DE"), then Initialize("auto") gives
        /// French, not German.
        /// </summary>
        private static readonly string _system;

        /// <summary>
        /// Field initializers run before this body, so _preference, the starting _current and all
        /// six dictionaries already exist when Build writes into them.
        /// </summary>
        static Lang()
        {
            _system = DetectSystem();
            // Build must finish before any Get call, because the tables start empty and a lookup
            // against them would return every key unchanged. Running it in the static constructor
            // guarantees this, since no member of Lang can be reached first.
            Build();

            // 在 Initialize 被调用之前，先跟随系统语言。
            _current = _system;
        }

        // 界面此刻用的语言（永远是六种真语言之一）。
        public static string Current { get { return _current; } }

        // 用户的选择（可能是 Auto）。留给设置窗口显示用。
        public static string Preference { get { return _preference; } }

        /// <summary>
        /// Compares against the exact zh-CN code. This works because _current only ever holds one
        /// of the six constants, so a zh-TW or zh-Hans system, which Map folds into Chinese, also
        /// reports true.
        /// </summary>
        public static bool IsChinese
        {
            get { return string.Equals(_current, Chinese, StringComparison.OrdinalIgnoreCase); }
        }

        // 系统语言落在表里的哪一种：认得的归对应语言，其余归英文。
        private static string DetectSystem()
        {
            // Any exception while reading the culture is swallowed and treated like an unknown
            // language, so this step cannot make the static constructor fail.
            try
            {
                string name = CultureInfo.CurrentUICulture.Name;
                // The invariant culture has an empty Name. That case, like a failure, falls
                // through to English without calling Map.
                if (!string.IsNullOrEmpty(name)) return Map(name);
            }
            catch { }
            return English;
        }

        // 由启动时读到的设置调用；name 可以是 Auto，也可以是某种语言的代码，认不出来就退回 Auto。
        public static void Initialize(string preference)
        {
            // An unknown or empty saved value becomes Auto here, so a damaged setting falls back
            // to following the system instead of forcing English.
            _preference = Normalize(preference);
            // Example: Initialize(" ES ") normalizes to es-ES and _current becomes Spanish, while
            // Initialize(null) gives Auto and _current becomes the language detected at startup.
            // Only the UI culture is changed below. CurrentCulture, which F formats with, stays as
            // it was, so numbers in formatted strings keep the system's regional style. A failure
            // from GetCultureInfo is swallowed, leaving the thread's previous UI culture in place
            // while _current still changes.
            _current = _preference == Auto ? _system : _preference;

            // 让当前线程的界面文化跟着当前界面语言走。
            try { CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(_current); }
            catch { }
        }

        // 系统给的区域名 → 六种真语言之一。
        public static string Map(string name)
        {
            // Null becomes empty and the text is lower-cased, so matching is by prefix and ignores
            // case. zh-TW and ZH-hans both become zh-CN, es-MX becomes es-ES, and pt-BR or en-GB
            // become English. Only the leading letters decide; the region part is never read.
            string n = (name ?? string.Empty).ToLowerInvariant();
            if (n.StartsWith("zh")) return Chinese;
            if (n.StartsWith("ja")) return Japanese;
            if (n.StartsWith("de")) return German;
            if (n.StartsWith("fr")) return French;
            if (n.StartsWith("es")) return Spanish;
            // English is the catch-all for anything else, including empty input. Unlike Normalize,
            // Map never returns Auto.
            return English;
        }

        // 把存下来的值规范化成六种真语言之一或 Auto。
        public static string Normalize(string preference)
        {
            // Null, empty or whitespace means there is no saved choice, which yields Auto.
            if (string.IsNullOrWhiteSpace(preference)) return Auto;
            string p = preference.Trim();
            // Auto is accepted in any letter case after trimming, so AUTO and Auto both match.
            if (string.Equals(p, Auto, StringComparison.OrdinalIgnoreCase)) return Auto;
            string low = p.ToLowerInvariant();
            // This prefix check is what separates Normalize from Map. An unsupported code like
            // pt-BR becomes Auto here and keeps following the system, while Map alone would pin it
            // to English. en-GB passes the check, and Map then turns it into en-US.
            if (!low.StartsWith("zh") && !low.StartsWith("ja") && !low.StartsWith("de")
                && !low.StartsWith("fr") && !low.StartsWith("es") && !low.StartsWith("en")) return Auto;
            // Map lowercases on its own, so the trimmed original is passed as is. The result is
            // always one of the six codes.
            return Map(p);
        }

        // 某个语言码在下拉框里该显示的名字；认不出来就把原码弄返回去。
        public static string DisplayName(string code)
        {
            // Scans Options in order, ignoring case, and returns the label of the first match:
            // auto gives Auto, and ZH-cn gives the Chinese label. An unknown code such as pt-BR
            // comes back unchanged. A null code matches no entry and is returned as null.
            foreach (var o in Options)
                if (string.Equals(o[0], code, StringComparison.OrdinalIgnoreCase)) return o[1];
            return code;
        }

        // 取文案。表里没有的 key 退回英文，再退回中文，还没有就把 key 本身返回去——
        // 这样漏翻的句子会看见一个稀奇古怪的标识符，而不是个空白，方便当场发现。
        public static string Get(string key)
        {
            // Null or empty keys return an empty string before any lookup, because TryGetValue
            // would throw on a null key.
            if (string.IsNullOrEmpty(key)) return string.Empty;
            // Table is read on every call, so strings fetched after Initialize reflect the new
            // language. Text that a caller fetched earlier stays as it was until that caller
            // fetches it again.
            Dictionary<string, string> t = Table();
            string v;
            // Lookups are ordinal and case-sensitive, matching the tables' comparer, so app_name
            // does not find App_Name.
            if (t.TryGetValue(key, out v)) return v;
            // Example: with German current, App_Name is missing from De, so this line returns the
            // English entry.
            if (En.TryGetValue(key, out v)) return v;
            if (Zh.TryGetValue(key, out v)) return v;
            return key;
        }

        // 带格式的取文案，用 CurrentCulture 做 String.Format；格式串有误时原样返回。
        public static string F(string key, params object[] args)
        {
            // The key is resolved first, so a missing key yields the key itself as the format
            // string. A key normally has no placeholders, so it passes through Format unchanged.
            string fmt = Get(key);
            // With no arguments the text is returned without formatting, so placeholders like {0}
            // stay literal and doubled braces stay doubled. For example, F("Result_Rows") returns
            // "{0} rows".
            if (args == null || args.Length == 0) return fmt;
            // Formatting uses CurrentCulture, not the interface language chosen in Initialize, so
            // a number or date passed in follows the system's regional format. A FormatException
            // is caught and the unfilled text is returned. Example: Status_Done needs {0} and {1};
            // if only one argument is given, the result is the raw template.
            try { return string.Format(CultureInfo.CurrentCulture, fmt, args); }
            catch { return fmt; }
        }

        /// <summary>
        /// Writes the Chinese and English text for one key together, and it is the only writer of
        /// those two tables, so they always hold the same set of keys. Because it assigns through
        /// the indexer, calling it again with the same key overwrites the earlier text without an
        /// error.
        /// </summary>
        private static void Add(string key, string zh, string en)
        {
            Zh[key] = zh;
            En[key] = en;
        }

        // 日语、德语、法语、西班牙语的译文用这个填。
        private static void Ex(string key, string ja, string de, string fr, string es)
        {
            // The argument order is Japanese, German, French, Spanish. Swapping two arguments puts
            // text into the wrong table with no error. As with Add, a repeated key overwrites the
            // earlier text.
            Ja[key] = ja;
            De[key] = de;
            Fr[key] = fr;
            Es[key] = es;
        }

        /// <summary>
        /// The comparison ignores case, although _current is only ever set from the six constants.
        /// Anything unmatched, including English itself, returns the English table.
        /// </summary>
        private static Dictionary<string, string> Table()
        {
            if (string.Equals(_current, Chinese, StringComparison.OrdinalIgnoreCase)) return Zh;
            if (string.Equals(_current, Japanese, StringComparison.OrdinalIgnoreCase)) return Ja;
            if (string.Equals(_current, German, StringComparison.OrdinalIgnoreCase)) return De;
            if (string.Equals(_current, French, StringComparison.OrdinalIgnoreCase)) return Fr;
            if (string.Equals(_current, Spanish, StringComparison.OrdinalIgnoreCase)) return Es;
            return En;
        }

        // ------------------------------------------------------------------
        // 文案表：英文是事实源，中文照着意译。
        // ------------------------------------------------------------------
        private static void Build()
        {
            // ===== 品牌 / 全局 =====
            Add("App_Name", "WELVIZA PathPick", "WELVIZA PathPick");
            // Get looks keys up exactly. Renaming a key here means every call that passes the old
            // name will start showing the raw key, and the matching Ex call in Extras must be
            // renamed too.
            Add("App_Tagline", "把路径和文件名提出来、洗干净、导出去", "Extract paths and names, clean them up, export them.");
            Add("App_AlreadyRunning", "PathPick 已经在运行了，请用任务栏里的那个窗口。", "PathPick is already running — use the window on the taskbar.");

            Add("Common_Cancel", "取消", "Cancel");
            Add("Common_Close", "关闭", "Close");
            Add("Common_AddFiles", "选择文件", "Add files");
            Add("Common_AddFolder", "选择文件夹", "Add folder");

            // ===== 主窗口 · 标题栏 =====
            Add("Main_Settings", "设置", "Settings");
            Add("Main_Buy", "购买", "Buy");

            // ===== 主窗口 · 左侧：来源 =====
            Add("Main_DropTitle", "把文件、文件夹或路径文本拖到这里", "Drop files, folders or path text here");
            // Ctrl+V appears here only as text shown to the user; nothing in this class handles
            // the shortcut.
            Add("Main_DropSub", "文件夹会递归读取子目录；也可以直接 Ctrl+V 粘一段路径", "Folders are scanned recursively. You can also paste path text with Ctrl+V.");
            Add("Main_PasteText", "粘贴路径文本", "Paste path text");
            Add("Main_PasteHint", "把剪贴板里的文本当成路径读进来", "Read the clipboard as path text");
            Add("Main_Clear", "清空", "Clear");
            Add("Main_Remove", "移除选中", "Remove");
            // Strings with placeholders must be fetched through F, not Get. The Chinese and
            // English texts put {0} in different places in the sentence, which is fine because
            // String.Format places arguments by index, not by position.
            Add("Main_ItemsHead", "来源 {0} 条", "{0} source items");

            Add("Col_Path", "路径", "Path");
            Add("Col_Kind", "类型", "Type");
            Add("Col_Size", "大小", "Size");
            Add("Kind_File", "文件", "File");
            Add("Kind_Folder", "文件夹", "Folder");

            Add("Scan_Subdirs", "包含子目录", "Include subdirectories");
            Add("Scan_DepthShort", "深度", "Depth");
            Add("Scan_ItemsShort", "上限", "Limit");
            Add("Scan_Folders", "把文件夹也作为条目", "Include folders as items");
            Add("Scan_MaxDepth", "最大深度", "Max depth");
            Add("Scan_MaxItems", "最多条数", "Max items");
            Add("Scan_Unlimited", "不限", "Unlimited");

            // ===== 主窗口 · 中间：提取设置 =====
            Add("Out_Head", "要提取什么", "What to extract");
            Add("Out_FullPath", "完整路径", "Full path");
            Add("Out_NameWithExt", "文件名（含扩展名）", "Name with extension");
            Add("Out_NameNoExt", "文件名（不含扩展名）", "Name without extension");
            Add("Out_Parent", "所在文件夹", "Parent folder");
            Add("Out_Relative", "相对路径", "Relative path");
            Add("Out_RelativeBase", "基准目录", "Base folder");
            Add("Out_RelativeHint", "留空则相对当前选中的根文件夹", "Leave empty to use the selected root folder");
            Add("Out_StripQuotes", "去掉引号", "Strip quotes");
            Add("Out_TrimSpace", "去掉首尾空白", "Trim whitespace");
            Add("Out_Dedupe", "去掉重复", "Remove duplicates");
            Add("Out_IgnoreCase", "判重时忽略大小写", "Ignore case when deduplicating");
            Add("Out_Prefix", "每行前缀", "Line prefix");
            Add("Out_Suffix", "每行后缀", "Line suffix");
            Add("Out_Separator", "字段分隔符", "Field separator");
            Add("Out_Tab", "制表符", "Tab");
            Add("Out_Comma", "逗号", "Comma");
            Add("Out_Space", "空格", "Space");

            Add("Filter_Head", "筛选", "Filters");
            Add("Filter_All", "全部", "All");
            Add("Filter_KeywordHint", "路径里包含这段文字", "Keep paths containing this text");
            Add("Filter_Regex", "用正则匹配", "Use regular expression");
            Add("Filter_MatchCase", "区分大小写", "Match case");
            Add("Filter_Extensions", "只要这些扩展名", "Only these extensions");
            // The listed extensions are display text only; nothing in this class parses them.
            Add("Filter_ExtensionsHint", "例如 .txt, .md, .png", "e.g. .txt, .md, .png");
            Add("Filter_ExcludeExt", "排除这些扩展名", "Exclude these extensions");
            Add("Filter_FilesOnly", "只要文件", "Files only");
            Add("Filter_FoldersOnly", "只要文件夹", "Folders only");
            Add("Filter_Sort", "排序", "Sort");
            Add("Sort_None", "不排序", "None");
            Add("Sort_PathAsc", "路径 A→Z", "Path A→Z");
            Add("Sort_PathDesc", "路径 Z→A", "Path Z→A");
            Add("Sort_NameAsc", "文件名 A→Z", "Name A→Z");
            Add("Sort_NameDesc", "文件名 Z→A", "Name Z→A");
            Add("Sort_NaturalAsc", "自然序", "Natural order");
            Add("Sort_NaturalDesc", "自然序倒序", "Natural, reversed");

            // ===== 主窗口 · 右侧：结果 =====
            Add("Result_Head", "结果", "Result");
            // The wording does not change with the count, so {0} rows is also used for a single
            // row.
            Add("Result_Rows", "{0} 行", "{0} rows");
            Add("Empty_Result", "结果会出现在这里", "Results show up here");
            Add("Empty_ResultSub", "左边加文件，这里实时出清单", "Add files on the left and the list appears here");
            Add("Action_Copy", "复制全部", "Copy all");
            Add("Action_CopyHint", "把所有结果行复制到剪贴板", "Copy every result line to the clipboard");
            Add("Action_Export", "导出…", "Export…");

            // ===== 主窗口 · 状态栏 =====
            Add("Status_Ready", "把文件拖进来，或粘一段路径", "Drop files, or paste some paths");
            // Ends with a single ellipsis character rather than three dots. The translations in
            // Extras use the same character.
            Add("Status_Scanning", "正在扫描 {0} 条…", "Scanning {0} items…");
            // Takes two arguments in a fixed order: {0} is sources and {1} is results. Every
            // translation must keep both indexes, or F falls back to the unformatted text.
            Add("Status_Done", "完成：{0} 条来源，{1} 条结果", "Done — {0} sources, {1} results");
            Add("Status_Empty", "没有匹配的结果", "No matching results");
            Add("Status_Copied", "已复制 {0} 行到剪贴板", "Copied {0} lines to clipboard");
            Add("Status_Exported", "已导出到 {0}", "Exported to {0}");
            Add("Status_Truncated", "已达条数上限，后面的没有扫描", "Item limit reached — the rest was skipped");
            Add("Status_Canceled", "已停止", "Stopped");

            // ===== 底栏 =====
            Add("Main_VersionHint", "当前版本", "Current version");

            // ===== 设置窗口 =====
            Add("Settings_Title", "设置", "Settings");
            Add("Settings_Language", "语言", "Language");
            Add("Settings_LangNote", "切换语言后界面立即刷新。", "The interface refreshes right away.");
            Add("Settings_About", "关于", "About");
            Add("Settings_Version", "版本 {0}", "Version {0}");
            Add("Settings_Site", "打开官网", "Visit website");
            Add("Settings_License", "授权", "License");
            Add("Settings_Buy", "去官网购买", "Buy on the website");

            // ===== 授权窗口与提示 =====
            Add("Lic_Activated", "已激活，感谢支持", "Activated — thank you");
            // The caller supplies the day count as {0}. F formats it with CurrentCulture, not with
            // the interface language.
            Add("Lic_TrialLeft", "试用期剩余 {0} 天", "Trial: {0} days left");
            Add("Lic_TrialEnded", "试用已结束", "The trial has ended");
            Add("Lic_Invalid", "授权已失效：已退款、已解绑或已到期。", "This license is no longer valid.");
            // Refers to the Verify now button by its label. If Act_VerifyNow is reworded, this
            // text and its translations in Extras should be changed to match.
            Add("Lic_Unverified", "已超过 {0} 天连不上授权服务器。联网后点「立即联网验证」恢复。", "Could not reach the license server for {0} days. Go online and choose Verify now.");
            // Takes two arguments: {0} is the expiry, inserted as given, and {1} is a day count.
            // Because F formats with CurrentCulture, a date object passed for {0} would appear in
            // the system's date style, not the interface language's.
            Add("Lic_ActiveUntil", "已激活 · {0} 到期（剩 {1} 天）", "Activated · expires {0} ({1} days left)");
            Add("Lic_GraceLeft", "授权已到期，还能离线使用 {0} 天", "License expired — {0} days of offline use left");
            Add("Lic_Empty", "请先输入授权码", "Enter your license key first");
            // The XXXX groups only describe the shape of a key to the user; this class does not
            // check any key format itself.
            Add("Lic_BadFormat", "授权码格式应为 XXXX-XXXX-XXXX-XXXX-XXXX", "A key looks like XXXX-XXXX-XXXX-XXXX-XXXX");
            Add("Lic_NetFail", "连不上授权服务器，请检查网络后重试。", "Cannot reach the license server. Check your connection.");
            Add("Lic_Ok", "激活成功", "Activated");
            Add("Lic_ActivateFail", "激活失败，请确认授权码来自购买邮件。", "Activation failed. Check that the key is from your purchase email.");
            Add("Lic_NoOnlineKey", "本机还没有激活，没有可解绑的设备。", "This computer is not activated yet.");
            Add("Lic_Released", "本机已解绑。", "Released. You can activate on another computer now.");
            Add("Lic_ReleaseFail", "解绑失败，请稍后重试。", "Release failed. Try again later.");
            Add("Lic_VerifiedAgain", "验证通过，授权已恢复。", "Verified — your license is active again.");
            Add("Lic_KeyNotFound", "没有这个授权码，请检查是否复制完整。", "No such license key. Check that you copied all of it.");
            Add("Lic_KeyExpired", "这个授权码已过期。", "This license key has expired.");
            Add("Lic_KeyRefunded", "这个授权码已退款。", "This license key was refunded.");
            Add("Lic_KeyRevoked", "这个授权码已被停用。", "This license key has been revoked.");
            Add("Lic_Limit", "设备名额已用完，请先在旧电脑上解绑。", "All device slots are taken. Release the license on the old computer first.");
            Add("Lic_EmailMismatch", "邮箱与购买时填写的不一致。", "That email does not match the one used at checkout.");
            Add("Lic_Busy", "操作太频繁，请稍后再试。", "Too many requests. Please wait a moment.");
            Add("Lic_NotIncluded", "这个授权码不包含本产品。", "This key does not include this product.");
            // The doubled backslash is a C# escape and shows as a single backslash. Only the
            // Chinese text names a folder; the English text does not.
            Add("Lic_ConfigFail", "读不到本机配置，请检查 %LOCALAPPDATA%\\WELVIZA PathPick 是否可写。", "Could not read the local settings file.");
            Add("Lic_BadEmail", "请填写完整的邮箱地址。", "Enter a complete email address.");
            Add("Lic_ResendSent", "如果这个邮箱买过，授权码已经重新发出，请查收（也看一下垃圾邮件）。", "If that address has a purchase, the key is on its way. Check the inbox and the spam folder.");
            Add("Lic_ResendFail", "补发没有成功，请稍后再试。", "Could not resend. Try again later.");
            Add("Act_Title", "激活 WELVIZA PathPick", "Activate WELVIZA PathPick");
            Add("Act_Header", "激活 WELVIZA PathPick", "Activate WELVIZA PathPick");
            // The 7-day and 30-day figures are written into the text in every language, not passed
            // as arguments. Changing those periods means editing this string and its translations
            // in Extras.
            Add("Act_Sub", "7 天全功能试用，之后一次买断。激活后离线可用，最长 30 天不联网校验，路径始终不出本机。", "Full features for 7 days, then a one-time purchase. After activation it runs offline, checking in at most every 30 days; your paths never leave the machine.");
            Add("Act_NotActive", "未激活", "Not activated");
            Add("Act_StatusActive", "已激活", "Activated");
            Add("Act_StatusInactive", "未激活", "Not activated");
            Add("Act_InactiveDetail", "当前是试用或免费状态：结果只显示前 {0} 条，复制与导出需要激活。", "You are on the trial or free version: the first {0} rows are shown and copy/export stay locked.");
            Add("Act_KeyLine", "授权码 {0}", "Key {0}");
            Add("Act_NoKeyTitle", "还没有授权码？", "No key yet?");
            Add("Act_NoKeyBody", "在官网付款后，授权码会发到你的邮箱。", "Pay on the website — the key arrives by email.");
            Add("Act_Buy", "去官网购买", "Buy on the website");
            Add("Act_FindKey", "找回授权码", "Find my key");
            Add("Act_Machine", "本机机器码", "Machine code");
            Add("Act_MachineNote", "联系客服或核对设备名额时用这个码。换电脑前先在旧机器上解绑，否则名额会被占住。", "Send this code when contacting support or checking device slots. Release the old computer before moving on.");
            Add("Act_MachineCopied", "机器码已复制到剪贴板。", "Machine code copied to the clipboard.");
            Add("Act_CopyMachine", "复制", "Copy");
            Add("Act_KeyLabel", "授权码（邮件里 XXXX-XXXX-XXXX-XXXX-XXXX 那串）", "License key (the XXXX-XXXX-XXXX-XXXX-XXXX string in your email)");
            Add("Act_EmailLabel", "下单邮箱", "Order email");
            Add("Act_EmailNote", "与付款时填的地址一致；解绑和补发要按它核对。", "Use the address you paid with — it is checked when releasing or resending.");
            Add("Act_Resend", "按邮箱补发", "Email me the key");
            Add("Act_VerifyNow", "立即联网验证", "Verify now");
            Add("Act_Deactivate", "解绑本机", "Release this computer");
            Add("Act_DeactivateConfirm", "解绑后本机回到免费状态，名额空出来给另一台电脑。继续？", "This computer returns to the free version and frees the slot for another machine. Continue?");
            Add("Act_Activate", "激活", "Activate");
            Add("Act_Reactivate", "重新激活", "Activate again");
            Add("Act_KeepNote", "授权保存在本机，卸载重装后不用重新激活。", "The license stays on this PC, so reinstalling needs no new activation.");
            Add("Act_Ok", "激活成功", "Activated");
            Add("Act_Fail", "激活失败", "Activation failed");
            Add("Act_ResendTitle", "已发送", "Email sent");
            Add("Act_Released", "本机已解绑。", "Released. The slot is free now.");
            Add("Act_ReleaseFail", "解绑失败，请稍后重试。", "Release failed. Try again later.");
            // {0} is the number of rows shown. Act_InactiveDetail and Free_Blocked take the same
            // single argument in the same meaning.
            Add("Free_Note", "免费版只显示前 {0} 条结果，复制与导出已锁定。", "The free version shows the first {0} rows; copy and export are locked.");
            Add("Free_NoteMore", "还有 {0} 条未显示。", "{0} more rows are hidden.");
            Add("Free_Title", "需要激活", "Activation required");
            // The \n\n escape puts a blank line between the message and the question. The
            // translations in Extras keep the same break.
            Add("Free_Blocked", "试用已结束：结果只显示前 {0} 条，复制和导出需要激活。\n\n要现在激活吗？", "The trial has ended: only the first {0} rows are shown, and copy/export need a license.\n\nActivate now?");
            Add("Free_Activate", "激活…", "Activate…");
            Add("Badge_TrialEnded", "试用已结束", "Trial ended");
            Add("Badge_Unverified", "待联网确认", "Unverified");
            Add("Badge_Invalid", "授权失效", "Invalid");

            // ===== 更新提示 =====
            Add("Upd_Title", "发现新版本", "Update available");
            // {0} is the installed version and {1} is the latest one. Upd_Available below reverses
            // this, with {0} the new version and {1} the current one, so the two keys take their
            // arguments in opposite order.
            Add("Upd_Body", "已安装 {0}，最新版本是 {1}。\n\n要打开产品页下载吗？", "You have {0} installed; the latest version is {1}.\n\nOpen the product page to download it?");
            Add("Upd_Check", "检查更新", "Check for updates");
            Add("Upd_UpToDate", "已是最新版本（{0}）", "You are on the latest version ({0})");
            Add("Upd_Failed", "检查更新失败，请检查网络后重试。", "Could not check for updates. Check the connection and try again.");
            Add("Upd_Available", "有新版本 {0}（当前 {1}）", "Version {0} is available (you have {1})");
            // This settings label sits in the update group, but the group has no effect on lookup;
            // only the key matters.
            Add("Settings_LicenseManage", "管理授权…", "Manage license…");

            // Extras runs last, so all six tables are filled in the same static-constructor pass.
            // Its order relative to the Add calls does not matter, because Ex writes only to Ja,
            // De, Fr and Es.
            Extras();
        }

        // 日语、德语、法语、西班牙语的译文。单独成方法，免得 Build 过长。
        private static void Extras()
        {
            // App_Name is the one Build key with no Ex call, so the four extra languages read it
            // from the English table.
            Ex("App_Tagline", "パスとファイル名を抽出して整理し、書き出します。", "Pfade und Dateinamen extrahieren, bereinigen und exportieren.", "Extrayez, nettoyez et exportez les chemins et les noms de fichiers.", "Extrae, limpia y exporta rutas y nombres de archivo.");
            Ex("App_AlreadyRunning", "PathPick はすでに起動しています。タスクバーのウィンドウを使ってください。", "PathPick läuft bereits — nutzen Sie das Fenster in der Taskleiste.", "PathPick est déjà lancé — utilisez la fenêtre dans la barre des tâches.", "PathPick ya está abierto: usa la ventana de la barra de tareas.");
            // Ex only fills the four extra tables. A key passed here that Add never wrote would be
            // missing from Chinese and English, and in those two languages Get would return the
            // key itself.
            Ex("Common_Cancel", "キャンセル", "Abbrechen", "Annuler", "Cancelar");
            Ex("Common_Close", "閉じる", "Schließen", "Fermer", "Cerrar");
            Ex("Common_AddFiles", "ファイルを選ぶ", "Dateien wählen", "Choisir des fichiers", "Elegir archivos");
            Ex("Common_AddFolder", "フォルダを選ぶ", "Ordner wählen", "Choisir un dossier", "Elegir carpeta");
            Ex("Main_Settings", "設定", "Einstellungen", "Réglages", "Ajustes");
            Ex("Main_Buy", "購入", "Kaufen", "Acheter", "Comprar");
            Ex("Main_DropTitle", "ファイル・フォルダ・パスのテキストをここにドロップ", "Dateien, Ordner oder Pfadtext hier ablegen", "Déposez des fichiers, dossiers ou du texte de chemin ici", "Suelta archivos, carpetas o texto de rutas aquí");
            Ex("Main_DropSub", "フォルダはサブフォルダも再帰的に読み込みます。Ctrl+V でパスも貼れます", "Unterordner werden rekursiv gelesen. Strg+V fügt Pfadtext ein.", "Les sous-dossiers sont parcourus. Collez du texte avec Ctrl+V.", "Las subcarpetas se recorren. Pega texto con Ctrl+V.");
            Ex("Main_PasteText", "パスを貼り付け", "Pfadtext einfügen", "Coller du texte", "Pegar texto");
            Ex("Main_PasteHint", "クリップボードのテキストをパスとして読み込みます", "Text aus der Zwischenablage als Pfade einlesen", "Lire le texte du presse-papiers comme des chemins", "Leer el texto del portapapeles como rutas");
            Ex("Main_Clear", "クリア", "Leeren", "Vider", "Vaciar");
            Ex("Main_Remove", "削除", "Entfernen", "Retirer", "Quitar");
            // Placeholders keep the same index as the English text, {0} here, even though their
            // place in the sentence differs by language.
            Ex("Main_ItemsHead", "元の項目 {0} 件", "{0} Quelleneinträge", "{0} éléments source", "{0} elementos de origen");
            Ex("Col_Path", "パス", "Pfad", "Chemin", "Ruta");
            Ex("Col_Kind", "種類", "Typ", "Type", "Tipo");
            Ex("Col_Size", "サイズ", "Größe", "Taille", "Tamaño");
            Ex("Kind_File", "ファイル", "Datei", "Fichier", "Archivo");
            Ex("Kind_Folder", "フォルダ", "Ordner", "Dossier", "Carpeta");
            Ex("Scan_Subdirs", "サブフォルダを含む", "Unterordner einschließen", "Inclure les sous-dossiers", "Incluir subcarpetas");
            Ex("Scan_DepthShort", "深さ", "Tiefe", "Profondeur", "Profundidad");
            Ex("Scan_ItemsShort", "上限", "Limit", "Limite", "Límite");
            Ex("Scan_Folders", "フォルダも項目にする", "Ordner auch als Eintrag", "Inclure les dossiers", "Incluir carpetas");
            Ex("Scan_MaxDepth", "最大深さ", "Maximale Tiefe", "Profondeur max.", "Profundidad máx.");
            Ex("Scan_MaxItems", "最大件数", "Maximale Anzahl", "Nombre max.", "Número máx.");
            Ex("Scan_Unlimited", "無制限", "Unbegrenzt", "Sans limite", "Sin límite");
            Ex("Out_Head", "抽出する内容", "Was extrahiert wird", "Éléments à extraire", "Qué extraer");
            Ex("Out_FullPath", "フルパス", "Vollständiger Pfad", "Chemin complet", "Ruta completa");
            Ex("Out_NameWithExt", "ファイル名（拡張子あり）", "Name mit Endung", "Nom avec extension", "Nombre con extensión");
            Ex("Out_NameNoExt", "ファイル名（拡張子なし）", "Name ohne Endung", "Nom sans extension", "Nombre sin extensión");
            Ex("Out_Parent", "親フォルダ", "Übergeordneter Ordner", "Dossier parent", "Carpeta principal");
            Ex("Out_Relative", "相対パス", "Relativer Pfad", "Chemin relatif", "Ruta relativa");
            Ex("Out_StripQuotes", "引用符を外す", "Anführungszeichen entfernen", "Retirer les guillemets", "Quitar comillas");
            Ex("Out_TrimSpace", "前後の空白を除去", "Leerzeichen trimmen", "Supprimer les espaces", "Recortar espacios");
            Ex("Out_Dedupe", "重複を除去", "Duplikate entfernen", "Supprimer les doublons", "Quitar duplicados");
            Ex("Filter_Head", "絞り込み", "Filter", "Filtres", "Filtros");
            Ex("Filter_All", "すべて", "Alle", "Tous", "Todos");
            Ex("Filter_Regex", "正規表現を使う", "Regulären Ausdruck verwenden", "Utiliser une expression régulière", "Usar expresión regular");
            Ex("Filter_MatchCase", "大文字小文字を区別", "Groß-/Kleinschreibung", "Respecter la casse", "Distinguir mayúsculas");
            Ex("Filter_Sort", "並び順", "Sortierung", "Tri", "Orden");
            Ex("Sort_None", "なし", "Keine", "Aucun", "Ninguno");
            Ex("Result_Head", "結果", "Ergebnis", "Résultat", "Resultado");
            Ex("Result_Rows", "{0} 件", "{0} Zeilen", "{0} lignes", "{0} filas");
            Ex("Empty_Result", "ここに結果が表示されます", "Ergebnisse erscheinen hier", "Les résultats apparaissent ici", "Los resultados aparecen aquí");
            Ex("Empty_ResultSub", "左でファイルを追加すると、すぐ一覧が出ます", "Links Dateien hinzufügen — die Liste erscheint sofort", "Ajoutez des fichiers à gauche, la liste apparaît aussitôt", "Añade archivos a la izquierda y la lista aparece al instante");
            Ex("Action_Copy", "すべてコピー", "Alle kopieren", "Tout copier", "Copiar todo");
            Ex("Action_CopyHint", "結果をすべてクリップボードにコピー", "Alle Ergebniszeilen in die Zwischenablage kopieren", "Copier toutes les lignes dans le presse-papiers", "Copiar todas las líneas al portapapeles");
            Ex("Action_Export", "書き出す…", "Exportieren…", "Exporter…", "Exportar…");
            Ex("Status_Ready", "ファイルをドロップするか、パスを貼り付けてください", "Dateien ablegen oder Pfade einfügen", "Déposez des fichiers ou collez des chemins", "Suelta archivos o pega rutas");
            // Keeps {0} and {1} in the same meaning as the English Status_Done: sources first,
            // results second.
            Ex("Status_Done", "完了：元 {0} 件、結果 {1} 件", "Fertig — {0} Quellen, {1} Ergebnisse", "Terminé — {0} sources, {1} résultats", "Listo — {0} orígenes, {1} resultados");
            Ex("Status_Empty", "一致する結果がありません", "Keine Treffer", "Aucun résultat", "Sin resultados");
            Ex("Status_Copied", "{0} 行コピーしました", "{0} Zeilen kopiert", "{0} lignes copiées", "Se copiaron {0} líneas");
            Ex("Status_Exported", "{0} に書き出しました", "Exportiert nach {0}", "Exporté vers {0}", "Exportado a {0}");
            Ex("Settings_Title", "設定", "Einstellungen", "Réglages", "Ajustes");
            Ex("Settings_Language", "言語", "Sprache", "Langue", "Idioma");
            Ex("Lic_Activated", "認証済み。ありがとうございます", "Aktiviert — danke", "Activé — merci", "Activado — gracias");
            Ex("Lic_TrialLeft", "試用は残り {0} 日", "Test: {0} Tage übrig", "Essai : {0} jours restants", "Prueba: quedan {0} días");
            Ex("Act_Title", "WELVIZA PathPick の認証", "WELVIZA PathPick aktivieren", "Activer WELVIZA PathPick", "Activar WELVIZA PathPick");
            Ex("Act_Header", "WELVIZA PathPick の認証", "WELVIZA PathPick aktivieren", "Activer WELVIZA PathPick", "Activar WELVIZA PathPick");
            // Repeats the 7-day and 30-day figures as literal text, so they must be kept in step
            // with the Chinese and English Act_Sub.
            Ex("Act_Sub", "7 日間は全機能を試用でき、その後は買い切りです。認証後はオフラインで使え、確認は最大 30 日おき。パスは外部に送信されません。", "7 Tage alle Funktionen, danach einmalig kaufen. Nach der Aktivierung offline nutzbar, Prüfung höchstens alle 30 Tage — Pfade verlassen nie den Rechner.", "7 jours toutes fonctions, puis un achat unique. Ensuite, tout fonctionne hors ligne, avec une vérification au plus tous les 30 jours ; vos chemins ne quittent jamais la machine.", "7 días con todas las funciones y luego una compra única. Después funciona sin conexión, con comprobación cada 30 días como máximo, y las rutas no salen del equipo.");
            Ex("Act_NotActive", "未認証", "Nicht aktiviert", "Non activé", "Sin activar");
            Ex("Act_StatusActive", "認証済み", "Aktiviert", "Activé", "Activado");
            Ex("Act_StatusInactive", "未認証", "Nicht aktiviert", "Non activé", "Sin activar");
            Ex("Act_InactiveDetail", "試用版または無料版です。結果は先頭 {0} 件のみ表示され、コピーと書き出しには認証が必要です。", "Test- oder Gratisversion: nur die ersten {0} Zeilen werden gezeigt, Kopieren und Exportieren sind gesperrt.", "Version d'essai ou gratuite : seules les {0} premières lignes s'affichent, la copie et l'export sont verrouillés.", "Versión de prueba o gratuita: solo se muestran las primeras {0} filas; copiar y exportar están bloqueados.");
            Ex("Act_KeyLine", "ライセンスキー {0}", "Lizenzschlüssel {0}", "Clé {0}", "Clave {0}");
            Ex("Act_NoKeyTitle", "キーをお持ちでない場合", "Noch kein Schlüssel?", "Pas encore de clé ?", "¿Aún sin clave?");
            Ex("Act_NoKeyBody", "公式サイトで購入すると、キーがメールで届きます。", "Auf der Website zahlen — der Schlüssel kommt per E-Mail.", "Payez sur le site : la clé arrive par e-mail.", "Paga en el sitio: la clave llega por correo.");
            Ex("Act_Buy", "公式サイトで購入", "Auf der Website kaufen", "Acheter sur le site", "Comprar en el sitio");
            Ex("Act_FindKey", "キーを再送してもらう", "Schlüssel erneut senden", "Recevoir la clé", "Recibir la clave");
            Ex("Act_Machine", "この PC のマシンコード", "Maschinencode", "Code machine", "Código de equipo");
            Ex("Act_MachineNote", "サポート連絡や台数確認に使います。機種変更の前に古い PC で解除してください。", "Für Support und Geräteplätze. Vor dem Rechnerwechsel den alten Rechner freigeben.", "Utile pour le support et le nombre d'appareils. Libérez l'ancien ordinateur avant de changer.", "Se usa para soporte y plazas de equipo. Libera el equipo antiguo antes de cambiar.");
            Ex("Act_MachineCopied", "マシンコードをコピーしました。", "Maschinencode kopiert.", "Code machine copié.", "Código de equipo copiado.");
            Ex("Act_CopyMachine", "コピー", "Kopieren", "Copier", "Copiar");
            Ex("Act_KeyLabel", "ライセンスキー（メールの XXXX-XXXX-XXXX-XXXX-XXXX）", "Lizenzschlüssel (die XXXX-XXXX-XXXX-XXXX-XXXX aus der E-Mail)", "Clé de licence (la suite XXXX-XXXX-XXXX-XXXX-XXXX de l'e-mail)", "Clave de licencia (la serie XXXX-XXXX-XXXX-XXXX-XXXX del correo)");
            Ex("Act_EmailLabel", "購入時のメールアドレス", "E-Mail beim Kauf", "E-mail d'achat", "Correo de compra");
            Ex("Act_EmailNote", "決済時のアドレスと同じもの。解除と再送の照合に使います。", "Dieselbe Adresse wie beim Kauf — wird beim Freigeben und erneuten Senden geprüft.", "La même adresse que lors du paiement : elle sert à vérifier la libération et le renvoi.", "La misma dirección del pago: se comprueba al liberar y al reenviar.");
            Ex("Act_Resend", "メールで再送", "Per E-Mail senden", "Envoyer par e-mail", "Enviar por correo");
            Ex("Act_VerifyNow", "今すぐ確認", "Jetzt prüfen", "Vérifier maintenant", "Verificar ahora");
            Ex("Act_Deactivate", "この PC を解除", "Diesen Rechner freigeben", "Libérer cet ordinateur", "Liberar este equipo");
            Ex("Act_DeactivateConfirm", "解除するとこの PC は無料版に戻り、空いた枠を別の PC で使えます。続けますか？", "Danach ist dieser Rechner wieder Gratisversion und der Platz ist für einen anderen frei. Fortfahren?", "Cet ordinateur repassera en version gratuite et la place sera libérée. Continuer ?", "Este equipo volverá a la versión gratuita y la plaza quedará libre. ¿Continuar?");
            Ex("Act_Activate", "認証", "Aktivieren", "Activer", "Activar");
            Ex("Act_Reactivate", "再認証", "Erneut aktivieren", "Réactiver", "Reactivar");
            Ex("Act_KeepNote", "ライセンスは本機に保存され、再インストール後も有効です。", "Die Lizenz bleibt auf diesem PC — Neuinstallieren erfordert keine neue Aktivierung.", "La licence reste sur ce PC : réinstaller ne demande pas de réactivation.", "La licencia queda en este equipo: reinstalar no pide reactivar.");
            Ex("Act_Ok", "認証しました", "Aktiviert", "Activé", "Activado");
            Ex("Act_Fail", "認証に失敗しました", "Aktivierung fehlgeschlagen", "Échec de l'activation", "Error de activación");
            Ex("Act_ResendTitle", "送信しました", "E-Mail gesendet", "E-mail envoyé", "Correo enviado");
            Ex("Act_Released", "この PC を解除しました。", "Rechner freigegeben.", "Ordinateur libéré.", "Equipo liberado.");
            Ex("Act_ReleaseFail", "解除に失敗しました。後でもう一度お試しください。", "Freigabe fehlgeschlagen. Später erneut versuchen.", "Échec de la libération. Réessayez plus tard.", "No se pudo liberar. Inténtalo más tarde.");
            Ex("Free_Note", "無料版は先頭 {0} 件のみ表示します。コピーと書き出しはロックされています。", "Die Gratisversion zeigt nur die ersten {0} Zeilen; Kopieren und Exportieren sind gesperrt.", "La version gratuite affiche les {0} premières lignes ; copie et export sont verrouillés.", "La versión gratuita muestra las primeras {0} filas; copiar y exportar están bloqueados.");
            Ex("Free_NoteMore", "ほか {0} 件は非表示です。", "Weitere {0} Zeilen sind ausgeblendet.", "{0} autres lignes sont masquées.", "Hay {0} filas más ocultas.");
            Ex("Free_Title", "認証が必要です", "Aktivierung nötig", "Activation requise", "Se requiere activación");
            // Each translation keeps the \n\n break and the single {0}. A stray brace here would
            // make F return the text unformatted.
            Ex("Free_Blocked", "試用期間が終了しました。結果は先頭 {0} 件のみ、コピーと書き出しには認証が必要です。\n\n今すぐ認証しますか？", "Die Testphase ist vorbei: nur die ersten {0} Zeilen, Kopieren und Export brauchen eine Lizenz.\n\nJetzt aktivieren?", "L'essai est terminé : seules les {0} premières lignes, la copie et l'export demandent une licence.\n\nActiver maintenant ?", "La prueba terminó: solo las primeras {0} filas; copiar y exportar requieren licencia.\n\n¿Activar ahora?");
            Ex("Free_Activate", "認証…", "Aktivieren…", "Activer…", "Activar…");
            Ex("Badge_TrialEnded", "試用終了", "Testphase vorbei", "Essai terminé", "Prueba terminada");
            Ex("Badge_Unverified", "要オンライン確認", "Prüfung nötig", "À vérifier", "Por verificar");
            Ex("Badge_Invalid", "ライセンス無効", "Ungültig", "Non valide", "No válida");
            Ex("Upd_Title", "新しいバージョンがあります", "Neue Version verfügbar", "Nouvelle version disponible", "Nueva versión disponible");
            // The argument order matches the English Upd_Body: {0} is the installed version and
            // {1} is the latest.
            Ex("Upd_Body", "{0} をインストール済み、最新は {1} です。\n\n製品ページを開いてダウンロードしますか？", "Installiert ist {0}, aktuell ist {1}.\n\nProduktseite zum Herunterladen öffnen?", "Vous avez {0}, la dernière version est {1}.\n\nOuvrir la page du produit pour la télécharger ?", "Tienes {0} y la última es {1}.\n\n¿Abrir la página del producto para descargarla?");
            Ex("Upd_Check", "更新を確認", "Nach Updates suchen", "Rechercher des mises à jour", "Buscar actualizaciones");
            Ex("Upd_UpToDate", "最新バージョンです（{0}）", "Sie sind aktuell ({0})", "Vous êtes à jour ({0})", "Estás al día ({0})");
            Ex("Upd_Failed", "更新を確認できませんでした。ネットワークを確認してください。", "Update-Prüfung fehlgeschlagen. Verbindung prüfen.", "Impossible de vérifier les mises à jour. Vérifiez la connexion.", "No se pudo comprobar. Revisa la conexión.");
            // In every language {0} is the new version and {1} the current one, the reverse of
            // Upd_Body.
            Ex("Upd_Available", "新しいバージョン {0} があります（現在 {1}）", "Version {0} verfügbar (Sie haben {1})", "Version {0} disponible (vous avez {1})", "Versión {0} disponible (tienes {1})");
            Ex("Settings_LicenseManage", "ライセンスを管理…", "Lizenz verwalten…", "Gérer la licence…", "Gestionar la licencia…");

            // Like the English text, these translations leave out the folder that the Chinese
            // version names.
            Ex("Lic_ConfigFail", "ローカル設定を読み込めません。", "Lokale Einstellungen nicht lesbar.", "Réglages locaux illisibles.", "No se puede leer la configuración local.");
            Ex("Lic_BadEmail", "メールアドレスを入れてください。", "Bitte eine vollständige E-Mail-Adresse eingeben.", "Saisissez une adresse e-mail complète.", "Escribe un correo completo.");
            Ex("Lic_ResendSent", "このアドレスに購入履歴があれば、キーを再送しました（迷惑メールもご確認ください）。", "Falls zu dieser Adresse ein Kauf existiert, ist der Schlüssel unterwegs (auch im Spam prüfen).", "Si cette adresse a un achat, la clé est en route (vérifiez aussi les indésirables).", "Si esa dirección tiene una compra, la clave va en camino (mira también el spam).");
            Ex("Lic_ResendFail", "再送できませんでした。後でもう一度お試しください。", "Erneutes Senden fehlgeschlagen. Später erneut versuchen.", "Échec de l'envoi. Réessayez plus tard.", "No se pudo reenviar. Inténtalo más tarde.");

            Ex("Main_VersionHint", "現在のバージョン", "Aktuelle Version", "Version actuelle", "Versión actual");

            // Entries from here on do not follow the Build order. Order has no effect, because
            // each Ex call writes only its own key.
            Ex("Out_Tab", "タブ", "Tabulator", "Tabulation", "Tabulador");
            Ex("Out_Comma", "カンマ", "Komma", "Virgule", "Coma");
            Ex("Out_Space", "スペース", "Leerzeichen", "Espace", "Espacio");
            Ex("Out_Prefix", "行頭に付ける文字", "Zeilenpräfix", "Préfixe de ligne", "Prefijo de línea");
            Ex("Out_Suffix", "行末に付ける文字", "Zeilensuffix", "Suffixe de ligne", "Sufijo de línea");
            Ex("Out_Separator", "区切り文字", "Trennzeichen", "Séparateur", "Separador");
            Ex("Out_RelativeBase", "基準フォルダ", "Basisordner", "Dossier de référence", "Carpeta base");
            Ex("Out_RelativeHint", "空欄なら選択したルートフォルダ基準", "Leer lassen für den gewählten Stammordner", "Vide : le dossier racine choisi", "Vacío: la carpeta raíz elegida");
            Ex("Out_IgnoreCase", "重複判定で大文字小文字を無視", "Groß-/Kleinschreibung", "Ignorer la casse pour les doublons", "Ignorar mayúsculas al quitar duplicados");
            Ex("Filter_Extensions", "対象の拡張子", "Nur diese Endungen", "Uniquement ces extensions", "Solo estas extensiones");
            Ex("Filter_ExtensionsHint", "例：.txt, .md, .png", "z. B. .txt, .md, .png", "p. ex. .txt, .md, .png", "p. ej. .txt, .md, .png");
            Ex("Filter_ExcludeExt", "除外する拡張子", "Endungen ausschließen", "Exclure ces extensions", "Excluir estas extensiones");
            Ex("Filter_FilesOnly", "ファイルのみ", "Nur Dateien", "Fichiers seulement", "Solo archivos");
            Ex("Filter_FoldersOnly", "フォルダのみ", "Nur Ordner", "Dossiers seulement", "Solo carpetas");
            Ex("Filter_KeywordHint", "パスにこの文字列を含む", "Pfade mit diesem Text", "Chemins contenant ce texte", "Rutas que contengan este texto");
            Ex("Sort_PathAsc", "パス A→Z", "Pfad A→Z", "Chemin A→Z", "Ruta A→Z");
            Ex("Sort_PathDesc", "パス Z→A", "Pfad Z→A", "Chemin Z→A", "Ruta Z→A");
            Ex("Sort_NameAsc", "ファイル名 A→Z", "Name A→Z", "Nom A→Z", "Nombre A→Z");
            Ex("Sort_NameDesc", "ファイル名 Z→A", "Name Z→A", "Nom Z→A", "Nombre Z→A");
            // The French and Spanish labels add an example in parentheses that the other languages
            // lack. It is plain text with no placeholder.
            Ex("Sort_NaturalAsc", "自然順", "Natürlich", "Naturel (file2 avant file10)", "Natural (file2 antes que file10)");
            Ex("Sort_NaturalDesc", "自然順の逆", "Natürlich absteigend", "Naturel inversé", "Natural descendente");
            Ex("Status_Scanning", "スキャン中 {0} 件…", "Scanne {0} Einträge…", "Analyse de {0} éléments…", "Analizando {0} elementos…");
            Ex("Status_Truncated", "上限に達したため、残りはスキャンしていません", "Obergrenze erreicht — der Rest wurde übersprungen", "Limite atteinte — le reste n'a pas été analysé", "Límite alcanzado: el resto no se analizó");
            Ex("Status_Canceled", "停止しました", "Gestoppt", "Arrêté", "Detenido");
            Ex("Settings_About", "このアプリについて", "Über", "À propos", "Acerca de");
            Ex("Settings_LangNote", "言語を変えると画面がすぐ切り替わります。", "Die Oberfläche aktualisiert sich sofort.", "L'interface se met à jour aussitôt.", "La interfaz se actualiza al instante.");
            Ex("Settings_Site", "公式サイトを開く", "Website öffnen", "Ouvrir le site", "Abrir el sitio");
            // German and French use the same wording as English here, but each still gets its own
            // entry. Leaving it out would produce the same text through the English fallback.
            Ex("Settings_Version", "バージョン {0}", "Version {0}", "Version {0}", "Versión {0}");
            Ex("Settings_License", "ライセンス", "Lizenz", "Licence", "Licencia");
            Ex("Settings_Buy", "公式サイトで購入", "Auf der Website kaufen", "Acheter sur le site", "Comprar en el sitio");
            Ex("Lic_TrialEnded", "試用期間が終了しました", "Die Testphase ist vorbei", "L'essai est terminé", "La prueba ha terminado");
            Ex("Lic_Invalid", "このライセンスは無効です（返金・解除・期限切れ）。", "Diese Lizenz ist nicht mehr gültig.", "Cette licence n'est plus valide.", "Esta licencia ya no es válida.");
            // Refers to the Verify now button by its translated label, so it must be kept in step
            // with the Act_VerifyNow translations above.
            Ex("Lic_Unverified", "{0} 日以上ライセンスサーバーに接続できません。オンラインで「今すぐ確認」を実行してください。", "Seit {0} Tagen kein Kontakt zum Lizenzserver. Online gehen und „Jetzt prüfen“ wählen.", "Aucun contact avec le serveur de licence depuis {0} jours. Connectez-vous et choisissez « Vérifier maintenant ».", "Sin contacto con el servidor de licencias desde hace {0} días. Conéctate y elige Verificar ahora.");
            // Keeps {0} for the expiry and {1} for the day count, matching the argument order of
            // the English Lic_ActiveUntil.
            Ex("Lic_ActiveUntil", "認証済み · {0} まで（残り {1} 日）", "Aktiviert · läuft ab {0} (noch {1} Tage)", "Activé · expire le {0} ({1} jours restants)", "Activado · caduca el {0} ({1} días)");
            Ex("Lic_GraceLeft", "期限切れです。オフラインで使えるのは残り {0} 日", "Abgelaufen — noch {0} Tage offline nutzbar", "Expiré — {0} jours d'utilisation hors ligne", "Caducado: quedan {0} días sin conexión");
            Ex("Lic_Empty", "ライセンスキーを入力してください", "Bitte zuerst den Lizenzschlüssel eingeben", "Saisissez d'abord la clé de licence", "Introduce primero la clave de licencia");
            Ex("Lic_BadFormat", "キーは XXXX-XXXX-XXXX-XXXX-XXXX の形式です", "Ein Schlüssel sieht so aus: XXXX-XXXX-XXXX-XXXX-XXXX", "Une clé ressemble à XXXX-XXXX-XXXX-XXXX-XXXX", "Una clave es XXXX-XXXX-XXXX-XXXX-XXXX");
            Ex("Lic_NetFail", "ライセンスサーバーに接続できません。ネットワークを確認してください。", "Lizenzserver nicht erreichbar. Verbindung prüfen.", "Serveur de licence injoignable. Vérifiez la connexion.", "No se puede contactar con el servidor. Revisa la conexión.");
            Ex("Lic_Ok", "認証しました", "Aktiviert", "Activé", "Activado");
            Ex("Lic_ActivateFail", "認証に失敗しました。購入メールのキーか確認してください。", "Aktivierung fehlgeschlagen. Schlüssel aus der Kauf-E-Mail prüfen.", "Échec de l'activation. Vérifiez la clé reçue par e-mail.", "Error de activación. Comprueba la clave del correo.");
            Ex("Lic_NoOnlineKey", "この PC はまだ認証されていません。", "Dieser Rechner ist noch nicht aktiviert.", "Cet ordinateur n'est pas encore activé.", "Este equipo aún no está activado.");
            Ex("Lic_Released", "この PC を解除しました。別の PC で認証できます。", "Freigegeben. Sie können jetzt einen anderen Rechner aktivieren.", "Libéré. Vous pouvez activer un autre ordinateur.", "Liberado. Ya puedes activar otro equipo.");
            Ex("Lic_ReleaseFail", "解除に失敗しました。後でもう一度お試しください。", "Freigabe fehlgeschlagen. Später erneut versuchen.", "Échec de la libération. Réessayez plus tard.", "No se pudo liberar. Inténtalo más tarde.");
            Ex("Lic_VerifiedAgain", "確認できました。ライセンスは有効です。", "Bestätigt — die Lizenz ist wieder aktiv.", "Vérifié — votre licence est de nouveau active.", "Verificado: la licencia vuelve a estar activa.");
            Ex("Lic_KeyNotFound", "そのキーは見つかりません。全体をコピーしたか確認してください。", "Kein solcher Schlüssel. Prüfen Sie, ob alles kopiert wurde.", "Clé introuvable. Vérifiez que vous avez tout copié.", "No existe esa clave. Comprueba que la copiaste entera.");
            Ex("Lic_KeyExpired", "このキーは期限切れです。", "Dieser Schlüssel ist abgelaufen.", "Cette clé a expiré.", "Esta clave ha caducado.");
            Ex("Lic_KeyRefunded", "このキーは返金済みです。", "Dieser Schlüssel wurde erstattet.", "Cette clé a été remboursée.", "Esta clave fue reembolsada.");
            Ex("Lic_KeyRevoked", "このキーは無効化されています。", "Dieser Schlüssel wurde gesperrt.", "Cette clé a été révoquée.", "Esta clave ha sido revocada.");
            Ex("Lic_Limit", "台数の上限に達しています。古い PC で解除してください。", "Alle Geräteplätze belegt. Geben Sie den alten Rechner frei.", "Toutes les places sont prises. Libérez l'ancien ordinateur.", "No quedan plazas. Libera el equipo antiguo.");
            Ex("Lic_EmailMismatch", "購入時のメールアドレスと一致しません。", "Diese E-Mail passt nicht zum Kauf.", "Cet e-mail ne correspond pas à l'achat.", "Ese correo no coincide con la compra.");
            Ex("Lic_Busy", "リクエストが多すぎます。少し待ってください。", "Zu viele Anfragen. Bitte kurz warten.", "Trop de requêtes. Patientez un instant.", "Demasiadas solicitudes. Espera un momento.");
            // This is the last entry. After Extras returns, Build ends and the static constructor
            // sets _current, so every table is complete before any Get call can run.
            Ex("Lic_NotIncluded", "このキーには本製品が含まれていません。", "Dieser Schlüssel enthält dieses Produkt nicht.", "Cette clé ne couvre pas ce produit.", "Esta clave no incluye este producto.");
        }
    }
}
