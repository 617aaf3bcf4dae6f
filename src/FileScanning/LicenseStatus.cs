namespace FileScanning {
    /// <summary>The states that LicenseService.GetLicenseStatus gives.</summary>
    public enum LicenseStatus {
        Trial,
        TrialExpired,
        Active,
        Expired,
        Revoked
    }
}
