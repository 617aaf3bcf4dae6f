/*
 * Shows the license state and lets the user activate, request a trial key, re-validate or
 * deactivate through LicenseService, all working on one config object. RefreshStatus derives every
 * status-dependent control from the current license status and the stored key; it runs at
 * construction and after actions. Each action reads its inputs on the UI thread, runs the
 * LicenseService call on a thread-pool task while SetBusy disables the action buttons, then shows
 * the returned message. Changed becomes true after a successful activation, validation or
 * deactivation so the caller can react once the window closes.
 */
using FileScanning;
using PathPick.Core;
using PathPick.Localization;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace PathPick.UI
{
    /// <summary>Окно активации лицензии.</summary>
    public partial class ActivateWindow : Window
    {
        /// <summary>
        /// The object passed to every LicenseService call; RefreshStatus reads LicenseKey from it
        /// after those calls return.
        /// </summary>
        private readonly AppConfig _config;

        /// <summary>true, если состояние лицензии изменилось.</summary>
        public bool Changed { get; private set; }

        public ActivateWindow(AppConfig config)
        {
            InitializeComponent();
            _config = AppConfig.Ensure(config);

            // Computed once per window; CopyMachine_Click copies this text.
            MachineBox.Text = LicenseService.GetMachineFingerprint();
            EmailBox.Text = _config.LicenseEmail ?? "";
            RefreshStatus();
        }

        private void RefreshStatus()
        {
            var s = LicenseService.GetLicenseStatus(_config);
            // Only Active counts as active; Expired and any other status use the inactive texts
            // and colors.
            bool active = s.GetStatus() == LicenseStatus.Active;

            StatusTitle.Text = active
                ? Lang.Get("Act_StatusActive")
                : Lang.Get("Act_StatusInactive");
            StatusTitle.Foreground = Brush(active ? "#067647" : "#B54708");
            StatusDot.Fill = Brush(active ? "#12B76A" : "#F79009");

            // Active: the service message plus the masked key; otherwise a text formatted with
            // MaxUnlicensedDays. The tooltip repeats the full text for hover.
            StatusDetail.Text = active
                ? s.GetMessage() + " · " + Lang.F("Act_KeyLine", MaskKey(_config.LicenseKey))
                : Lang.F("Act_InactiveDetail", LicenseService.MaxUnlicensedDays);
            StatusDetail.ToolTip = StatusDetail.Text;

            // Visible when active or when a key is still stored, so an expired license with a key
            // can still be released; VerifyButton appears only for Expired.
            DeactivateButton.Visibility = active || !string.IsNullOrWhiteSpace(_config.LicenseKey)
                ? Visibility.Visible : Visibility.Collapsed;
            VerifyButton.Visibility = s.GetStatus() == LicenseStatus.Expired
                ? Visibility.Visible : Visibility.Collapsed;

            // Label and KeyBox depend on whether a key is stored, not on the status.
            ActivateButton.Content = string.IsNullOrWhiteSpace(_config.LicenseKey)
                ? Lang.Get("Act_Activate") : Lang.Get("Act_Reactivate");
            KeyBox.Text = string.IsNullOrWhiteSpace(_config.LicenseKey) ? "" : _config.LicenseKey;

            BuyCard.Visibility = active ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Parses a "#RRGGBB" string with BrushConverter, creating a new brush on each call.
        /// </summary>
        private static Brush Brush(string hex)
            => (Brush)new BrushConverter().ConvertFromString(hex);

        /// <summary>
        /// UseShellExecute lets the system open the URL with its default handler; a failure is
        /// shown as a warning instead of propagating.
        /// </summary>
        private static void OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Lang.Get("App_Name"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Strips dashes and keeps the first and last four characters: "ABCD-EFGH-IJKL-MNOP" gives
        /// "ABCD-****-****-****-MNOP", while an 8-character key "ABCDEFGH" shows all of it as
        /// "ABCD-****-****-****-EFGH". A blank key gives "—", fewer than 8 characters "****".
        /// </summary>
        private static string MaskKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return "—";
            string k = key.Replace("-", "");
            if (k.Length < 8) return "****";
            return k.Substring(0, 4) + "-****-****-****-" + k.Substring(k.Length - 4);
        }

        // ---------- Обработчики ----------

        private void Buy_Click(object sender, RoutedEventArgs e)
            => OpenUrl("https://shop.example/buy/pathpick");

        private void FindKey_Click(object sender, RoutedEventArgs e)
            => OpenUrl("https://shop.example/restore");

        private void CopyMachine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception here, including from the clipboard, is only logged with an empty
                // context, and the user sees no message.
                Clipboard.SetText(MachineBox.Text);
                MessageBox.Show(Lang.Get("Act_MachineCopied"), Lang.Get("App_Name"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogException("", ex);
            }
        }

        /// <summary>
        /// The Close button and the text boxes are not touched, so they stay usable while a call
        /// runs.
        /// </summary>
        private void SetBusy(bool busy)
        {
            ActivateButton.IsEnabled = !busy;
            ResendButton.IsEnabled = !busy;
            VerifyButton.IsEnabled = !busy;
            DeactivateButton.IsEnabled = !busy;
        }

        private async void Activate_Click(object sender, RoutedEventArgs e)
        {
            // Inputs are read on the UI thread before Task.Run, because WPF controls may only be
            // accessed from the thread that owns them; a blank email is passed as null.
            string key = KeyBox.Text.Trim();
            string email = string.IsNullOrWhiteSpace(EmailBox.Text) ? null : EmailBox.Text.Trim();
            SetBusy(true);
            string message = null;
            bool ok = false;
            try
            {
                // The lambda assigns the captured ok and message, which are read after the await
                // on the UI thread. The finally block re-enables the buttons even when the call
                // throws, and the exception then leaves this async void handler.
                await System.Threading.Tasks.Task.Run(() =>
                    ok = LicenseService.ActivateLicense(_config, key, email, out message));
            }
            finally
            {
                SetBusy(false);
            }
            MessageBox.Show(message, Lang.Get(ok ? "Act_Ok" : "Act_Fail"),
                MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Warning);
            if (ok)
            {
                Changed = true;
                // The status is refreshed before the window closes, so the config-derived fields
                // are current at that moment.
                RefreshStatus();
                Close();
            }
        }

        private async void Resend_Click(object sender, RoutedEventArgs e)
        {
            // Sent as trimmed text even when empty, unlike Activate_Click, which passes null for a
            // blank email.
            string email = EmailBox.Text.Trim();
            SetBusy(true);
            string message = null;
            bool ok = false;
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                    ok = LicenseService.RequestTrialKey(_config, email, out message));
            }
            finally
            {
                SetBusy(false);
            }
            // A trial-key request neither sets Changed nor refreshes the status.
            MessageBox.Show(message, Lang.Get(ok ? "Act_ResendTitle" : "Act_Fail"),
                MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Warning);
        }

        private async void Verify_Click(object sender, RoutedEventArgs e)
        {
            SetBusy(true);
            string message = null;
            bool ok = false;
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                    ok = LicenseService.ValidateLicense(_config, out message));
            }
            finally
            {
                SetBusy(false);
            }
            MessageBox.Show(message, Lang.Get("App_Name"),
                MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Warning);
            if (ok) Changed = true;
            // Runs whether or not validation succeeded, so the controls show the status left by
            // the call.
            RefreshStatus();
        }

        private async void Deactivate_Click(object sender, RoutedEventArgs e)
        {
            var answer = MessageBox.Show(Lang.Get("Act_DeactivateConfirm"),
                Lang.Get("Act_Deactivate"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Any answer other than Yes cancels before LicenseService is called.
            if (answer != MessageBoxResult.Yes) return;
            SetBusy(true);
            string message = null;
            bool ok = false;
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                    ok = LicenseService.DeactivateLicense(_config, out message));
            }
            finally
            {
                SetBusy(false);
            }
            MessageBox.Show(message, Lang.Get(ok ? "Act_Released" : "Act_ReleaseFail"),
                MessageBoxButton.OK, ok ? MessageBoxImage.Information : MessageBoxImage.Warning);
            // Only a successful release marks the window changed and refreshes the controls; after
            // a failure they keep their previous state.
            if (ok)
            {
                Changed = true;
                RefreshStatus();
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e) => Close();
    }
}
