/*
 * Settings dialog where the user picks the UI language, sees the license state and opens
 * activation, and checks for updates. The constructor fills and preselects the language list with
 * events suppressed, then shows the license status. A language choice is saved and applied at
 * once, and the caller reads LanguageChanged after the dialog closes. The update check runs on a
 * background task and then reports failure, up to date, or a newer version, whose page it opens.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using PathPick.Core;
using PathPick.Localization;
using FileScanning;

namespace PathPick.UI
{
    /// <summary>设置窗口：语言切换 + 许可证 + 版本/更新。语言切换会持久化并记录到 LanguageChanged。</summary>
    public partial class SettingsWindow : Window
    {
        private readonly AppConfig _config;
        private bool _languageChanged;
        private bool _suppressEvents;

        public bool LanguageChanged { get { return _languageChanged; } }

        public SettingsWindow(AppConfig config)
        {
            InitializeComponent();
            _config = AppConfig.Ensure(config);
            VersionText.Text = Lang.F("Settings_Version", typeof(App).Assembly.GetName().Version.ToString(3));

            // Adding items and setting SelectedItem raise SelectionChanged; the flag stops
            // OnLanguageChanged from saving the config and setting _languageChanged during setup.
            _suppressEvents = true;
            foreach (string[] opt in Lang.Options)
                LanguageCombo.Items.Add(new ComboOption<string> { Value = opt[0], Text = opt[1] });
            // An empty saved language maps to the "auto" option. If no option matches the
            // normalized value, nothing is selected.
            string cur = string.IsNullOrEmpty(_config.Language) ? "auto" : Lang.Normalize(_config.Language);
            foreach (object it in LanguageCombo.Items)
            {
                var o = it as ComboOption<string>;
                if (o != null && o.Value == cur) { LanguageCombo.SelectedItem = it; break; }
            }
            _suppressEvents = false;

            RefreshLicenseText();
        }

        private void RefreshLicenseText()
        {
            var st = LicenseService.GetLicenseStatus(_config);
            LicenseStateText.Text = st.GetMessage();
            // The buy button shows only while the license is not activated.
            BuyButton.Visibility = st.IsActivated() ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OnLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_suppressEvents) return;
            var o = LanguageCombo.SelectedItem as ComboOption<string>;
            if (o == null) return;
            _config.Language = o.Value;
            // The choice is saved before Lang.Initialize applies it to the running app.
            ConfigStore.SaveConfig(_config);
            Lang.Initialize(_config.Language);
            _languageChanged = true;
        }

        private void OnLicense(object sender, RoutedEventArgs e)
        {
            var w = new ActivateWindow(_config);
            w.Owner = this;
            w.ShowDialog();
            // Activation may have changed the license, so the status is read again once the dialog
            // closes.
            RefreshLicenseText();
        }

        private void OnBuy(object sender, RoutedEventArgs e) { OpenUrl("https://tools.softvendor.example/buy/pathpick"); }
        private void OnSite(object sender, RoutedEventArgs e) { OpenUrl("https://tools.softvendor.example/pathpick"); }

        private async void OnCheckUpdate(object sender, RoutedEventArgs e)
        {
            CheckUpdateButton.IsEnabled = false;
            UpdateStatusText.Text = string.Empty;
            UpdateChecker.UpdateInfo r = null;
            // The check runs off the UI thread. The finally block re-enables the button whether or
            // not the check throws.
            try { r = await System.Threading.Tasks.Task.Run(delegate { return UpdateChecker.CheckForUpdate(); }); }
            finally { CheckUpdateButton.IsEnabled = true; }

            // A null or non-fresh result is reported as a failed check.
            if (r == null || !r.IsFresh)
            {
                UpdateStatusText.Text = Lang.Get("Upd_Failed");
                return;
            }
            if (!r.IsUpdateAvailable)
            {
                UpdateStatusText.Text = Lang.F("Upd_UpToDate", r.CurrentVersion);
                return;
            }
            UpdateStatusText.Text = Lang.F("Upd_Available", r.LatestVersion, r.CurrentVersion);
            OpenUrl(r.PageUrl);
        }

        private static void OpenUrl(string url)
        {
            // UseShellExecute lets the system's default handler open the URL. Failures are logged,
            // not rethrown.
            try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
            catch (Exception ex) { ErrorLogger.LogException("打开链接失败：" + url, ex); }
        }

        private void OnClose(object sender, RoutedEventArgs e) { DialogResult = true; Close(); }
    }
}
