namespace FileScanning {
    /// <summary>The licence server's answer, as LicenseClient reads it.</summary>
    public sealed class ApiResult {
        internal bool networkError;
        internal bool success;
        internal bool valid;
        internal bool active;
        internal string body;
        internal string planKey;
        internal string email;

        /// <summary>No answer at all came back.</summary>
        public bool GetNetworkError() => networkError;

        public bool GetSuccess() => success;

        public bool GetValid() => valid;

        public bool GetActive() => active;

        /// <summary>The server's error text, or the connection error's message.</summary>
        public string GetBody() => body;

        /// <summary>The licence's expiry (UTC), which LicenseService stores in LicenseExpireUtc.</summary>
        public string GetPlanKey() => planKey;

        /// <summary>The licence's plan, which LicenseService stores in LicensePlanKey.</summary>
        public string GetEmail() => email;
    }
}
