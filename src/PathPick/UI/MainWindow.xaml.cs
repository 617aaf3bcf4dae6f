/*
 * Main window of a path-listing tool. Users add sources through a file dialog, a folder dialog,
 * paste or drag-drop. Entries gather in one locked list that background scans append to, while a
 * timer rebuilds the visible source rows during a scan. Every change to settings, sources or
 * license calls Recompute, which snapshots the sources and filters, sorts and formats them on a
 * worker thread. ApplyResult then caps the shown lines by license status on the UI thread. Scans
 * and recomputes each own a cancellation source, and an older run drops its result once a newer
 * run has replaced the field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using FileScanning;
using PathPick.Core;
using PathPick.Localization;

namespace PathPick.UI;

public partial class MainWindow
{
    /// <summary>
    /// Stands for the two config flags FilesOnly and FoldersOnly; All means both flags are false.
    /// </summary>
    private enum KindFilter { All, Files, Folders }

    /// <summary>
    /// Raw entries from every source, in insertion order; scan worker threads write to it, so every
    /// access takes _sourceLock.
    /// </summary>
    private readonly List<FileEntry> _source = new();
    /// <summary>
    /// Row wrappers rebuilt from a snapshot of _source on each FlushRows; touched only on the UI
    /// thread.
    /// </summary>
    private readonly List<RowItem> _rows = new();
    private readonly object _sourceLock = new();
    /// <summary>
    /// Token source of the current scan, replaced by each AddRoots; a finishing scan compares its
    /// own source against this field to know whether it is still the current one.
    /// </summary>
    private CancellationTokenSource? _scanCts;
    /// <summary>
    /// Same replace-and-compare pattern, used for the recompute pipeline.
    /// </summary>
    private CancellationTokenSource? _calcCts;
    /// <summary>
    /// Restarted on each setting change, so a burst of edits produces a single Recompute 180 ms
    /// after the last edit.
    /// </summary>
    private readonly DispatcherTimer _debounce;
    /// <summary>
    /// Runs only while a scan is active and refreshes the source list every 250 ms, so progress
    /// shows without rebuilding the list for every item.
    /// </summary>
    private readonly DispatcherTimer _scanFlush;
    private readonly AppConfig _config;
    /// <summary>
    /// Raised while LoadConfigToUi writes to the controls, so their change events don't save
    /// half-loaded settings.
    /// </summary>
    private bool _suppressEvents;
    /// <summary>
    /// Lines shown in the result list after the license cap; copy, export and the empty state all
    /// read this list.
    /// </summary>
    private List<string> _lines = new();
    /// <summary>
    /// Set by a scan worker when the scanner reports it stopped at a limit, and read when the scan
    /// finishes.
    /// </summary>
    private bool _scanTruncated;
    private DateTime _lastFlush = DateTime.UtcNow;
    /// <summary>
    /// Assigned in the constructor before first use, and re-read by RefreshLicenseBadge and
    /// EnsureUnlimited.
    /// </summary>
    private LicenseInfo _license = null!;
    /// <summary>
    /// Number of result lines held back by the license cap at the last ApplyResult.
    /// </summary>
    private int _hiddenByLicense;

    public MainWindow(AppConfig config)
    {
        InitializeComponent();
        // The instance returned by Ensure is the one that is kept, saved and handed to the
        // settings and activation dialogs.
        _config = AppConfig.Ensure(config);
        VersionText.Text = "v" + typeof(App).Assembly.GetName().Version!.ToString(3);
        FillCombos();
        // Must run after FillCombos, because SelectCombo can only select items that already exist.
        LoadConfigToUi();
        _suppressEvents = false;

        _debounce = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(180) };
        // The tick stops the timer first, so it fires once per burst instead of every 180 ms.
        _debounce.Tick += (_, _) => { _debounce.Stop(); Recompute(); };
        _scanFlush = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        _scanFlush.Tick += (_, _) => FlushRows();

        // The license is read before the first Recompute because ApplyResult uses it to cap the
        // lines.
        _license = LicenseService.GetLicenseStatus(_config);
        RefreshLicenseBadge();
        SetStatus(Lang.Get("Status_Ready"));
        UpdateSourceHead();
        ResultCount.Text = Lang.F("Result_Rows", "0");
        CopyButton.IsEnabled = false;
        ExportButton.IsEnabled = false;
        // First run with an empty source list, so the result count, empty states and buttons match
        // the loaded settings.
        Recompute();

        // Both handlers unsubscribe themselves, so each runs only on the first Loaded event.
        Loaded += OnLoadedRefreshLicense;
        Loaded += OnLoadedUpdateCheck;
    }

    private async void OnLoadedRefreshLicense(object sender, RoutedEventArgs e)
    {
        Loaded -= OnLoadedRefreshLicense;
        // No refresh in demo mode or when no key is stored.
        if (App.DemoMode || string.IsNullOrWhiteSpace(_config.LicenseKey)) return;
        // The two license timestamps are joined into one string before and after the refresh. Only
        // a change in either one redraws the badge and re-applies the cap; for example, a new
        // expiry makes the strings differ.
        var before = _config.LicenseInvalidUtc + "|" + _config.LicenseExpireUtc;
        // Runs off the UI thread and may update _config in place, which is what the before/after
        // comparison detects.
        await Task.Run(() => LicenseService.RefreshLicenseIfDue(_config, 24));
        var after = _config.LicenseInvalidUtc + "|" + _config.LicenseExpireUtc;
        if (before == after) return;
        RefreshLicenseBadge();
        Recompute();
    }

    private async void OnLoadedUpdateCheck(object sender, RoutedEventArgs e)
    {
        Loaded -= OnLoadedUpdateCheck;
        if (App.DemoMode) return;
        // The check runs on the thread pool; the prompt appears only when the result is fresh and
        // reports an available update.
        var info = await Task.Run(UpdateChecker.CheckForUpdate);
        if (!info.IsFresh || !info.IsUpdateAvailable) return;
        if (MessageBox.Show(this, Lang.F("Upd_Body", info.CurrentVersion, info.LatestVersion),
                Lang.Get("Upd_Title"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            OpenUrl(info.PageUrl);
    }

    // ================= 表单初始化 =================

    private void FillCombos()
    {
        // Each Value is the literal text written between output fields.
        SeparatorCombo.Items.Add(new ComboOption<string> { Value = "\t", Text = Lang.Get("Out_Tab") });
        SeparatorCombo.Items.Add(new ComboOption<string> { Value = ",", Text = Lang.Get("Out_Comma") });
        SeparatorCombo.Items.Add(new ComboOption<string> { Value = " ", Text = Lang.Get("Out_Space") });

        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.None, Text = Lang.Get("Sort_None") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.PathAscending, Text = Lang.Get("Sort_PathAsc") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.PathDescending, Text = Lang.Get("Sort_PathDesc") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.NameAscending, Text = Lang.Get("Sort_NameAsc") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.NameDescending, Text = Lang.Get("Sort_NameDesc") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.NaturalAscending, Text = Lang.Get("Sort_NaturalAsc") });
        SortCombo.Items.Add(new ComboOption<SortMode> { Value = SortMode.NaturalDescending, Text = Lang.Get("Sort_NaturalDesc") });

        TypeCombo.Items.Add(new ComboOption<KindFilter> { Value = KindFilter.All, Text = Lang.Get("Filter_All") });
        TypeCombo.Items.Add(new ComboOption<KindFilter> { Value = KindFilter.Files, Text = Lang.Get("Filter_FilesOnly") });
        TypeCombo.Items.Add(new ComboOption<KindFilter> { Value = KindFilter.Folders, Text = Lang.Get("Filter_FoldersOnly") });

        // The value -1 is shown as unlimited; each option's Value is what gets stored in MaxDepth.
        foreach (int d in new[] { 1, 2, 3, 5, 10, 20, 64, -1 })
            MaxDepthCombo.Items.Add(new ComboOption<int>
            {
                Value = d,
                Text = d < 0 ? Lang.Get("Scan_Unlimited") : d.ToString(CultureInfo.InvariantCulture)
            });
        // Limits are displayed with current-culture digit grouping, but the plain int is what gets
        // stored.
        foreach (int n in new[] { 1000, 5000, 20000, 100000, 200000, 2000000 })
            MaxItemsCombo.Items.Add(new ComboOption<int>
            {
                Value = n,
                Text = n.ToString("N0", CultureInfo.CurrentCulture)
            });
    }

    private void LoadConfigToUi()
    {
        _suppressEvents = true;
        OutFullCheck.IsChecked = _config.OutFullPath;
        OutNameCheck.IsChecked = _config.OutNameWithExt;
        OutNameNoExtCheck.IsChecked = _config.OutNameNoExt;
        OutParentCheck.IsChecked = _config.OutParent;
        OutRelativeCheck.IsChecked = _config.OutRelative;
        RelativeBaseBox.Text = _config.RelativeBase ?? string.Empty;
        StripQuotesCheck.IsChecked = _config.StripQuotes;
        TrimSpaceCheck.IsChecked = _config.TrimSpace;
        DedupeCheck.IsChecked = _config.RemoveDuplicates;
        IgnoreCaseCheck.IsChecked = _config.IgnoreCaseForDuplicates;
        PrefixBox.Text = _config.Prefix ?? string.Empty;
        SuffixBox.Text = _config.Suffix ?? string.Empty;
        KeywordBox.Text = _config.Keyword ?? string.Empty;
        RegexCheck.IsChecked = _config.RegexMode;
        MatchCaseCheck.IsChecked = _config.MatchCase;
        ExtWhiteBox.Text = _config.ExtensionWhitelist ?? string.Empty;
        ExtBlackBox.Text = _config.ExtensionBlacklist ?? string.Empty;
        // If both flags are set in the config, FilesOnly wins, since the combo can hold only one
        // choice.
        var kind = _config.FilesOnly ? KindFilter.Files : _config.FoldersOnly ? KindFilter.Folders : KindFilter.All;
        SelectCombo(TypeCombo, kind);
        SubdirCheck.IsChecked = _config.IncludeSubdirectories;
        IncludeFoldersCheck.IsChecked = _config.IncludeFolders;
        SelectCombo(SeparatorCombo, _config.Separator);
        SelectCombo(SortCombo, _config.Sort);
        SelectCombo(MaxDepthCombo, _config.MaxDepth);
        SelectCombo(MaxItemsCombo, _config.MaxItems);
        _suppressEvents = false;
    }

    /// <summary>
    /// Selects the first option whose Value equals the given value. If none matches, the first item
    /// is selected so the combo is never empty. For example, a stored MaxItems of 3000 is not
    /// offered, so 1000 at index 0 is shown, and it is saved back on the next setting change.
    /// </summary>
    private static void SelectCombo<T>(ComboBox combo, T value)
    {
        foreach (var item in combo.Items)
        {
            if (item is ComboOption<T> opt && EqualityComparer<T>.Default.Equals(opt.Value, value))
            {
                combo.SelectedItem = item;
                return;
            }
        }
        if (combo.Items.Count > 0) combo.SelectedIndex = 0;
    }

    /// <summary>
    /// Returns default(T) when nothing is selected or the item has another type: null for string, 0
    /// for int, and the zero-valued member for enums.
    /// </summary>
    private T GetComboValue<T>(ComboBox combo)
    {
        if (combo.SelectedItem is ComboOption<T> opt) return opt.Value;
        return default!;
    }

    // ================= 事件 =================

    private void OnSettingChanged(object sender, RoutedEventArgs e)
    {
        if (_suppressEvents) return;
        // Every change is written to the config and saved at once, while the costly recompute is
        // debounced below.
        SaveConfigFromUi();
        ConfigStore.SaveConfig(_config);
        _debounce.Stop();
        _debounce.Start();
    }

    private void SaveConfigFromUi()
    {
        _config.OutFullPath = OutFullCheck.IsChecked == true;
        _config.OutNameWithExt = OutNameCheck.IsChecked == true;
        _config.OutNameNoExt = OutNameNoExtCheck.IsChecked == true;
        _config.OutParent = OutParentCheck.IsChecked == true;
        _config.OutRelative = OutRelativeCheck.IsChecked == true;
        _config.RelativeBase = RelativeBaseBox.Text;
        _config.StripQuotes = StripQuotesCheck.IsChecked == true;
        _config.TrimSpace = TrimSpaceCheck.IsChecked == true;
        _config.RemoveDuplicates = DedupeCheck.IsChecked == true;
        _config.IgnoreCaseForDuplicates = IgnoreCaseCheck.IsChecked == true;
        _config.Prefix = PrefixBox.Text;
        _config.Suffix = SuffixBox.Text;
        // The null fallback covers a separator combo with no selection.
        _config.Separator = GetComboValue<string>(SeparatorCombo) ?? "\t";
        _config.Keyword = KeywordBox.Text;
        _config.RegexMode = RegexCheck.IsChecked == true;
        _config.MatchCase = MatchCaseCheck.IsChecked == true;
        _config.ExtensionWhitelist = ExtWhiteBox.Text;
        _config.ExtensionBlacklist = ExtBlackBox.Text;
        // With no selection the default value is All, so both kind flags become false.
        var kind = GetComboValue<KindFilter>(TypeCombo);
        _config.FilesOnly = kind == KindFilter.Files;
        _config.FoldersOnly = kind == KindFilter.Folders;
        _config.Sort = GetComboValue<SortMode>(SortCombo);
        _config.IncludeSubdirectories = SubdirCheck.IsChecked == true;
        _config.IncludeFolders = IncludeFoldersCheck.IsChecked == true;
        _config.MaxDepth = GetComboValue<int>(MaxDepthCombo);
        _config.MaxItems = GetComboValue<int>(MaxItemsCombo);
    }

    private void OnAddFiles(object sender, RoutedEventArgs e)
    {
        var dlg = new OpenFileDialog { Multiselect = true, Title = Lang.Get("Common_AddFiles") };
        // Chosen files go through AddRoots like any other root; a canceled dialog adds nothing.
        if (dlg.ShowDialog() == true) AddRoots(dlg.FileNames);
    }

    private void OnAddFolder(object sender, RoutedEventArgs e)
    {
        // Uses the Windows Forms folder picker; only an OK result adds the selected folder.
        var dlg = new System.Windows.Forms.FolderBrowserDialog();
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            AddRoots(new[] { dlg.SelectedPath });
    }

    /// <summary>
    /// Pasted text is parsed into entries and appended directly, with no scan; the status count is
    /// the number of parsed entries.
    /// </summary>
    private void OnPasteText(object sender, RoutedEventArgs e)
    {
        try
        {
            if (!Clipboard.ContainsText()) return;
            var parsed = PathListing.ExtractPaths(Clipboard.GetText());
            if (parsed.Count == 0) { SetStatus(Lang.Get("Status_Empty")); return; }
            // Appended under the lock, because a scan may be writing to _source at the same time.
            lock (_sourceLock)
                foreach (var p in parsed) _source.Add(p);
            // FlushRows comes before Recompute so the source list and the results both include the
            // pasted entries.
            FlushRows();
            Recompute();
            SetStatus(Lang.F("Status_Done", parsed.Count, 0));
        }
        catch (Exception ex) { ErrorLogger.LogException("", ex); }
    }

    /// <summary>
    /// File drops are scanned through AddRoots, and plain-text drops are parsed like a paste. File
    /// drop is tested first, so data offering both formats is treated as files.
    /// </summary>
    private void OnDrop(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (paths != null) AddRoots(paths);
            return;
        }
        if (e.Data.GetDataPresent(DataFormats.Text))
        {
            var text = e.Data.GetData(DataFormats.Text) as string;
            if (!string.IsNullOrWhiteSpace(text))
            {
                var parsed = PathListing.ExtractPaths(text);
                lock (_sourceLock)
                    foreach (var p in parsed) _source.Add(p);
                FlushRows();
                Recompute();
            }
        }
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
        // Every drag is accepted as a copy, whatever data it carries.
        e.Effects = DragDropEffects.Copy;
        e.Handled = true;
    }

    /// <summary>
    /// Starts a background scan of the given roots, appending each found entry to _source. The
    /// flush timer shows progress, and completion on the UI thread resets the UI and recomputes.
    /// </summary>
    private void AddRoots(string[] roots)
    {
        if (roots == null || roots.Length == 0) return;
        // A scan that is still running is canceled, but the entries it already added stay in
        // _source.
        if (_scanCts != null && !_scanCts.IsCancellationRequested) _scanCts.Cancel();
        var cts = new CancellationTokenSource();
        _scanCts = cts;
        _scanTruncated = false;
        _scanFlush.Start();
        CancelButton.Visibility = Visibility.Visible;
        SetStatus(Lang.F("Status_Scanning", 0));

        // Options are taken from the config at this moment, so setting changes during the scan
        // don't affect it.
        var limits = new FileScanner.ScanOptions();
        limits.SetRecurse(_config.IncludeSubdirectories);
        limits.SetMaxDepth(_config.MaxDepth);
        limits.SetMaxItems(_config.MaxItems);
        limits.SetIncludeFiles(true);
        limits.SetIncludeFolders(_config.IncludeFolders);

        // Fire-and-forget worker; every UI update goes through Dispatcher.Invoke below.
        _ = Task.Run(() =>
        {
            int added = 0;
            try
            {
                foreach (var root in roots)
                {
                    // Checked between roots; the token passed to ScanPaths also stops a scan
                    // inside a root.
                    cts.Token.ThrowIfCancellationRequested();
                    // Paths that exist neither as a file nor as a folder are skipped without a
                    // message.
                    if (!File.Exists(root) && !Directory.Exists(root)) continue;
                    if (Directory.Exists(root))
                    {
                        // The callback runs on the worker thread. Each add and count takes the
                        // lock because the UI thread snapshots _source at the same time.
                        var r = FileScanner.ScanPaths(root, limits, item =>
                        {
                            lock (_sourceLock)
                            {
                                _source.Add(item);
                                added++;
                            }
                        }, cts.Token);
                        if (r.GetTruncated()) _scanTruncated = true;
                    }
                    else
                    {
                        lock (_sourceLock)
                        {
                            // A root that is a file is added directly as a single entry, without
                            // scanning.
                            _source.Add(FileEntry.FromPathAndKind(root, false));
                            added++;
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { ErrorLogger.LogException("", ex); }
            // Results are copied into locals before being handed to the UI thread.
            int count = added;
            bool truncated = _scanTruncated;
            bool canceled = cts.IsCancellationRequested;
            // Invoke blocks the worker until the UI thread has run this block.
            Dispatcher.Invoke(() =>
            {
                if (!ReferenceEquals(cts, _scanCts)) return; // 已被新的扫描取代：计时器与取消按钮归新的那次
                // Final flush after the timer stops, so entries added since the last tick appear.
                _scanFlush.Stop();
                FlushRows();
                CancelButton.Visibility = Visibility.Collapsed;
                // The status is replaced only on cancel or when something was added; a finished
                // scan that added nothing leaves it as it was.
                if (canceled) SetStatus(Lang.Get("Status_Canceled"));
                else if (count > 0)
                    SetStatus(Lang.F("Status_Done", count, 0) + (truncated ? " · " + Lang.Get("Status_Truncated") : string.Empty));
                Recompute();
            });
        });
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
        // Only requests cancellation; the scan's own completion hides the button and flushes the
        // rows.
        if (_scanCts != null && !_scanCts.IsCancellationRequested)
        {
            _scanCts.Cancel();
            SetStatus(Lang.Get("Status_Canceled"));
        }
    }

    /// <summary>
    /// The copy is taken under the lock and the rows are built outside it. Clearing and resetting
    /// ItemsSource makes WPF re-read the list, because List&lt;T&gt; raises no change
    /// notifications.
    /// </summary>
    private void FlushRows()
    {
        List<FileEntry> snap;
        lock (_sourceLock) snap = new List<FileEntry>(_source);
        _rows.Clear();
        foreach (var e in snap) _rows.Add(new RowItem(e));
        SourceList.ItemsSource = null;
        SourceList.ItemsSource = _rows;
        UpdateSourceHead();
        UpdateEmptyStates();
        _lastFlush = DateTime.UtcNow;
    }

    private void UpdateEmptyStates()
    {
        int n;
        lock (_sourceLock) n = _source.Count;
        if (SourceEmpty != null) SourceEmpty.Visibility = n == 0 ? Visibility.Visible : Visibility.Collapsed;
        // Depends on _lines, so it is correct only after ApplyResult has set it.
        if (ResultEmpty != null) ResultEmpty.Visibility = _lines.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void UpdateSourceHead()
    {
        int n;
        lock (_sourceLock) n = _source.Count;
        SourceHead.Text = Lang.F("Main_ItemsHead", n.ToString(CultureInfo.CurrentCulture));
    }

    private void OnRemoveSelected(object sender, RoutedEventArgs e)
    {
        // Removal uses List.Remove, which drops the first equal entry for each selected row;
        // equality is whatever FileEntry defines.
        var selected = SourceList.SelectedItems.Cast<RowItem>().Select(r => r.Item).ToList();
        if (selected.Count == 0) return;
        lock (_sourceLock)
            foreach (var it in selected) _source.Remove(it);
        FlushRows();
        Recompute();
    }

    private void OnClearSources(object sender, RoutedEventArgs e)
    {
        // Cancels the running scan before clearing, so it stops adding entries.
        if (_scanCts != null && !_scanCts.IsCancellationRequested) _scanCts.Cancel();
        lock (_sourceLock) _source.Clear();
        FlushRows();
        Recompute();
        SetStatus(Lang.Get("Status_Ready"));
    }

    /// <summary>重算：后台跑，结果按免费上限截断。</summary>
    private void Recompute()
    {
        // Cancels any earlier run, so only the newest Recompute can apply its result.
        if (_calcCts != null && !_calcCts.IsCancellationRequested) _calcCts.Cancel();
        var cts = new CancellationTokenSource();
        _calcCts = cts;

        List<FileEntry> snapshot;
        // The snapshot and specs are taken on the UI thread, so the worker never reads the live
        // list or the config.
        lock (_sourceLock) snapshot = new List<FileEntry>(_source);
        var filter = _config.ToFilterSpec();
        var output = _config.ToOutputSpec();
        var sort = _config.Sort;

        _ = Task.Run(() =>
        {
            try
            {
                var filtered = PathListing.FilterPaths(snapshot, filter, cts.Token);
                // SortPaths sorts the filtered list in place and FormatPaths turns it into the
                // output lines.
                PathListing.SortPaths(filtered, sort, cts.Token);
                return PathListing.FormatPaths(filtered, output, cts.Token);
            }
            catch (OperationCanceledException) { return null; }
            catch (Exception ex) { ErrorLogger.LogException("", ex); return null; }
        }, cts.Token).ContinueWith(task =>
        {
            // A null result marks a canceled or failed run, and it is ignored.
            if (task.Result == null) return;
            // Checked twice: once on the pool thread to skip a useless Invoke, and again on the UI
            // thread because a newer Recompute may have started in between.
            if (ReferenceEquals(cts, _calcCts))
                Dispatcher.Invoke(() => { if (!ReferenceEquals(cts, _calcCts)) return; ApplyResult(task.Result); });
        }, TaskScheduler.Default);
    }

    /// <summary>
    /// Shows the formatted lines, keeping only as many as the license cap allows, and updates the
    /// count, buttons, free-version note and status.
    /// </summary>
    private void ApplyResult(List<string> all)
    {
        int total = all.Count;
        // Worked example: if the cap comes back as 50 for 120 lines, 50 are shown and
        // _hiddenByLicense becomes 70.
        int cap = LicenseService.ClampDays(total, _license.IsUsable());
        List<string> visible;
        _hiddenByLicense = 0;
        if (cap < total)
        {
            _hiddenByLicense = total - cap;
            // GetRange copies the first cap lines in their sorted order.
            visible = all.GetRange(0, cap);
        }
        else visible = all;
        _lines = visible;
        ResultList.ItemsSource = null;
        ResultList.ItemsSource = _lines;

        // When lines are hidden the count reads "shown / total", for example 50 / 120.
        ResultCount.Text = _hiddenByLicense > 0
            ? Lang.F("Result_Rows", _lines.Count.ToString(CultureInfo.CurrentCulture) + " / " + total.ToString(CultureInfo.CurrentCulture))
            : Lang.F("Result_Rows", _lines.Count.ToString(CultureInfo.CurrentCulture));
        UpdateEmptyStates();

        bool has = _lines.Count > 0;
        CopyButton.IsEnabled = has;
        ExportButton.IsEnabled = has;

        FreeNotePanel.Visibility = _hiddenByLicense > 0 ? Visibility.Visible : Visibility.Collapsed;
        if (_hiddenByLicense > 0)
            FreeNoteText.Text = Lang.F("Free_Note", LicenseService.MaxUnlicensedDays) + " " + Lang.F("Free_NoteMore", _hiddenByLicense);

        // An empty source list shows Ready and an empty result shows Empty; any other case keeps
        // the current status.
        if (_source.Count == 0) SetStatus(Lang.Get("Status_Ready"));
        else if (_lines.Count == 0) SetStatus(Lang.Get("Status_Empty"));
    }

    private void OnResultDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Double-click copies the single selected line and, unlike OnCopy, does not go through
        // EnsureUnlimited.
        if (ResultList.SelectedItem is not string line || string.IsNullOrEmpty(line)) return;
        try
        {
            Clipboard.SetText(line);
            SetStatus(Lang.F("Status_Copied", "1"));
        }
        catch (Exception ex) { ErrorLogger.LogException("", ex); }
    }

    private void OnCopy(object sender, RoutedEventArgs e)
    {
        if (_lines.Count == 0) { SetStatus(Lang.Get("Status_Empty")); return; }
        // The license is re-read here; copying all lines requires a usable license even when
        // nothing was hidden.
        if (!EnsureUnlimited()) return;
        try
        {
            Clipboard.SetText(string.Join(Environment.NewLine, _lines));
            SetStatus(Lang.F("Status_Copied", _lines.Count.ToString(CultureInfo.CurrentCulture)));
        }
        catch (Exception ex) { ErrorLogger.LogException("", ex); }
    }

    private void OnExport(object sender, RoutedEventArgs e)
    {
        if (_lines.Count == 0) { SetStatus(Lang.Get("Status_Empty")); return; }
        if (!EnsureUnlimited()) return;
        var dlg = new SaveFileDialog
        {
            Title = Lang.Get("Action_Export"),
            FileName = "pathpick-" + DateTime.Now.ToString("yyyyMMdd-HHmm", CultureInfo.InvariantCulture),
            Filter = "Text (*.txt)|*.txt|CSV (*.csv)|*.csv|Markdown (*.md)|*.md|Excel (*.xlsx)|*.xlsx",
            DefaultExt = "txt",
            AddExtension = true
        };
        if (dlg.ShowDialog() != true) return;
        // The format comes from the chosen file's extension, not from the filter index; any other
        // extension is written as text.
        var fmt = Path.GetExtension(dlg.FileName).ToLowerInvariant() switch
        {
            ".csv" => ExportFormat.Csv,
            ".md" => ExportFormat.Markdown,
            ".xlsx" => ExportFormat.Xlsx,
            _ => ExportFormat.Text
        };
        try
        {
            ListExporter.Export(dlg.FileName, _lines, fmt);
            // The format is saved only after a successful export.
            _config.ExportFormat = fmt;
            ConfigStore.SaveConfig(_config);
            SetStatus(Lang.F("Status_Exported", dlg.FileName));
        }
        catch (Exception ex)
        {
            ErrorLogger.LogException("", ex);
            MessageBox.Show(ex.Message, Lang.Get("App_Name"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void OnWindowKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
        {
            // A focused text box keeps its normal paste; elsewhere Ctrl+V pastes paths.
            if (Keyboard.FocusedElement is TextBox) return;
            OnPasteText(sender, new RoutedEventArgs());
            e.Handled = true;
        }
    }

    private void OnSettings(object sender, RoutedEventArgs e)
    {
        var dlg = new SettingsWindow(_config);
        // A language change rebuilds the window from the same config so every text is reloaded;
        // the new window runs the constructor again, including both Loaded handlers.
        if (dlg.ShowDialog() == true && dlg.LanguageChanged)
        {
            var w = new MainWindow(_config);
            Application.Current.MainWindow = w;
            w.Show();
            Close();
            return;
        }
        // Other settings may have changed the license or options, so the badge, rows and results
        // are refreshed.
        RefreshLicenseBadge();
        FlushRows();
        Recompute();
    }

    private void OnBuy(object sender, RoutedEventArgs e) => OpenUrl("https://tools.example/buy/pathpick");

    private void OnLicenseClick(object sender, RoutedEventArgs e)
    {
        var dlg = new ActivateWindow(_config) { Owner = this };
        dlg.ShowDialog();
        // The cap changes only if activation changed something; the badge is refreshed either way.
        if (dlg.Changed)
        {
            RefreshLicenseBadge();
            Recompute();
            SetStatus(Lang.Get("Status_Ready"));
        }
        else RefreshLicenseBadge();
    }

    private static void OpenUrl(string url)
    {
        // UseShellExecute hands the URL to the shell so it opens in the default handler; failures
        // are only logged.
        try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
        catch (Exception ex) { ErrorLogger.LogException("打开链接失败：" + url, ex); }
    }

    /// <summary>
    /// Re-reads the license and returns true only when it is usable. Otherwise it offers the
    /// activation dialog, but still returns false, so the user has to repeat the action after
    /// activating.
    /// </summary>
    private bool EnsureUnlimited()
    {
        _license = LicenseService.GetLicenseStatus(_config);
        if (_license.IsUsable()) return true;
        if (MessageBox.Show(this, Lang.F("Free_Blocked", LicenseService.MaxUnlicensedDays),
                Lang.Get("Free_Title"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            OnLicenseClick(this, new RoutedEventArgs());
        return false;
    }

    private void RefreshLicenseBadge()
    {
        _license = LicenseService.GetLicenseStatus(_config);
        string text;
        string bg, border, fg, dot;
        // Each status sets the badge text and its four colors; the default branch covers every
        // other status value.
        switch (_license.GetStatus())
        {
            case LicenseStatus.Active:
                text = Lang.Get("Lic_Activated");
                bg = "#ECFDF3"; border = "#A6F4C5"; fg = "#067647"; dot = "#12B76A";
                break;
            case LicenseStatus.Trial:
                text = Lang.F("Lic_TrialLeft", _license.GetUsedCount());
                bg = "#FFF7E6"; border = "#FEDF89"; fg = "#B54708"; dot = "#F79009";
                break;
            case LicenseStatus.Expired:
                text = Lang.Get("Badge_Unverified");
                bg = "#FFF7E6"; border = "#FEDF89"; fg = "#B54708"; dot = "#F79009";
                break;
            case LicenseStatus.TrialExpired:
                text = Lang.Get("Badge_TrialEnded");
                bg = "#FEF3F2"; border = "#FECDCA"; fg = "#D92D20"; dot = "#F04438";
                break;
            default:
                text = Lang.Get("Badge_Invalid");
                bg = "#FEF3F2"; border = "#FECDCA"; fg = "#D92D20"; dot = "#F04438";
                break;
        }
        LicenseText.Text = text;
        LicenseText.Foreground = BrushFrom(fg);
        LicenseBadge.Background = BrushFrom(bg);
        LicenseBadge.BorderBrush = BrushFrom(border);
        LicenseDot.Fill = BrushFrom(dot);
        LicenseBadge.ToolTip = _license.GetMessage() + "\n" + Lang.Get("Act_Title");
        // The buy button is hidden only when the license is activated, so it stays visible during
        // a trial.
        BuyButton.Visibility = _license.IsActivated() ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Parses a color string into a new brush on every call.
    /// </summary>
    private static Brush BrushFrom(string hex)
        => (Brush)new BrushConverter().ConvertFromString(hex)!;

    private void SetStatus(string text) => StatusText.Text = text;

    /// <summary>演示模式填数据。</summary>
    public void FillDemoRows()
    {
        var samples = new[]
        {
            @"C:\Projects\KeyGuard\src\KeyGuard\App.xaml",
            @"C:\Projects\KeyGuard\src\KeyGuard\Core\Licensing.cs",
            @"C:\Projects\Trim\src\Trim\UI\MainWindow.xaml",
            @"C:\Projects\Trim\store\copy-en.txt",
            @"\\server\share\docs\meeting-notes.md",
            @"D:\Photos\2026\summer\IMG_1042.jpg"
        };
        lock (_sourceLock)
            foreach (var s in samples) _source.Add(FileEntry.FromPath(s));
        FlushRows();
        List<FileEntry> all;
        lock (_sourceLock) all = new List<FileEntry>(_source);
        var filtered = PathListing.FilterPaths(all, _config.ToFilterSpec(), CancellationToken.None);
        PathListing.SortPaths(filtered, _config.Sort, CancellationToken.None);
        var lines = PathListing.FormatPaths(filtered, _config.ToOutputSpec(), CancellationToken.None);
        ApplyResult(lines);
        SetStatus(Lang.F("Status_Done", all.Count, lines.Count));
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        if (_scanCts != null && !_scanCts.IsCancellationRequested) _scanCts.Cancel();
        // Cancels both workers so their results are not applied after the window closes.
        if (_calcCts != null && !_calcCts.IsCancellationRequested) _calcCts.Cancel();
        base.OnClosing(e);
    }
}
