/*
 * Holds a licence's status, used and maximum counts and a message, filled through setters and read
 * back through getters. IsUsable and IsActivated reduce the status to the two yes-or-no questions
 * callers ask.
 */
namespace FileScanning {
    /// <summary>The licence state that LicenseService.GetLicenseStatus reports.</summary>
    public sealed class LicenseInfo {
        private string key;
        private LicenseStatus status;
        private int usedCount;
        private int maxCount;
        private string message;

        public void SetKey(
            string value) => key = value;

        public LicenseStatus GetStatus() => status;
        public void SetStatus(
            LicenseStatus value) => status = value;

        public int GetUsedCount() => usedCount;
        public void SetUsedCount(
            int value) => usedCount = value;

        public int GetMaxCount() => maxCount;
        public void SetMaxCount(
            int value) => maxCount = value;

        public string GetMessage() => message;
        public void SetMessage(
            string value) => message = value;

        /// <summary>All rows, copy and export: a running trial or an active licence.</summary>
        public bool IsUsable() => status == LicenseStatus.Trial || status == LicenseStatus.Active;

        /// <summary>
        /// Narrower than IsUsable: a running trial is usable but not activated, and every other
        /// status fails both checks.
        /// </summary>
        public bool IsActivated() => status == LicenseStatus.Active;
    }
}
