/*
 * Exercises LicenseService's trial and key rules, each test on a fresh data folder from
 * TestPlace.NewDataDir so ConfigStore reads and writes an empty place. Status comes from the trial
 * and key timestamps in AppConfig, and ClampDays limits a day range by whether that status is
 * usable. Activation, trial-key requests, validation and release report failure through localized
 * Lang messages. Tests that need a server reply start the local server from TestPlace.StartStandIn
 * inside a using block, or point the URLs at a port where nothing listens.
 */
using System;
using System.Globalization;
using System.IO;
using FileScanning;
using PathPick.Core;
using PathPick.Localization;
using Xunit;

namespace PathPick.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// Five four-letter groups joined by dashes pass the format check, unlike "ABCD-1234", so
        /// any failure with this key comes from a later step.
        /// </summary>
        private const string WellFormedKey = "abcd-efgh-jkmn-pqrs-tuvw";

        // The first start is a 7-day trial with every row.
        [Fact]
        public void FreshStartIsAUsableTrial()
        {
            TestPlace.NewDataDir();
            // A new data folder has no trial start, so GetLicenseStatus begins the trial and
            // stores its start, as the reload at the end of this test shows.
            var info = LicenseService.GetLicenseStatus(ConfigStore.LoadConfig());
            Assert.Equal(LicenseStatus.Trial, info.GetStatus());
            Assert.True(info.IsUsable());
            Assert.False(info.IsActivated());
            Assert.Equal(7, info.GetUsedCount());
            // While the status is usable, 120 passes through unchanged; in the expired case below,
            // the same 120 comes back as 50.
            Assert.Equal(120, LicenseService.ClampDays(120, info.IsUsable()));
            Assert.False(string.IsNullOrEmpty(ConfigStore.LoadConfig().TrialStartUtc));
        }

        [Fact]
        public void TrialStartedEightDaysAgoIsOver()
        {
            TestPlace.NewDataDir();
            // The start is written as a round-trip ("o") invariant timestamp eight days back, one
            // day past the seven-day trial.
            var config = new AppConfig { TrialStartUtc = DateTime.UtcNow.AddDays(-8).ToString("o", CultureInfo.InvariantCulture) };
            var info = LicenseService.GetLicenseStatus(config);
            Assert.Equal(LicenseStatus.TrialExpired, info.GetStatus());
            Assert.False(info.IsUsable());
            Assert.Equal(Lang.Get("Lic_TrialEnded"), info.GetMessage());
            Assert.Equal(50, LicenseService.ClampDays(120, info.IsUsable()));
            // GetLicenseStatus saves the elapsed count of 8 to disk, even though this config was
            // built in memory rather than loaded.
            Assert.Equal(8, ConfigStore.LoadConfig().TrialDaysUsed);
            // When unusable, a negative request clamps up to 0, so the allowed range here is 0 to
            // 50.
            Assert.Equal(0, LicenseService.ClampDays(-3, false));
        }

        [Fact]
        public void RevokedOrLongUncheckedKeysAreLocked()
        {
            TestPlace.NewDataDir();
            // A set LicenseInvalidUtc gives Revoked even though the key itself is well formed.
            var revoked = LicenseService.GetLicenseStatus(new AppConfig { LicenseKey = WellFormedKey, LicenseInvalidUtc = "2026-01-01T00:00:00Z" });
            Assert.Equal(LicenseStatus.Revoked, revoked.GetStatus());
            Assert.False(revoked.IsUsable());

            var expired = LicenseService.GetLicenseStatus(new AppConfig
            {
                LicenseKey = WellFormedKey,
                LicenseExpireUtc = DateTime.UtcNow.AddDays(-LicenseService.LicenseGraceDays - 1).ToString("o", CultureInfo.InvariantCulture)
            });
            // The expiry lies LicenseGraceDays + 1 days back, one day past the grace period, so
            // the key is Expired and the message carries the grace day count.
            Assert.Equal(LicenseStatus.Expired, expired.GetStatus());
            Assert.False(expired.IsUsable());
            Assert.Equal(Lang.F("Lic_Unverified", LicenseService.LicenseGraceDays), expired.GetMessage());
        }

        // The licence window against the stand-in licence server, which refuses every key.
        [Fact]
        public void ActivationIsRefusedByTheServer()
        {
            string dir = TestPlace.NewDataDir();
            var config = ConfigStore.LoadConfig();
            // The server serves this data folder and refuses the key; leaving the using block
            // disposes it.
            using (TestPlace.StartStandIn(dir))
            {
                Assert.False(LicenseService.ActivateLicense(config, WellFormedKey, "me@example.com", out string message));
                Assert.Equal(Lang.Get("Lic_KeyNotFound"), message);
            }
            // A refused activation leaves the key unset both in the passed config and in the saved
            // file, so the status stays Trial.
            Assert.Null(config.LicenseKey);
            Assert.Null(ConfigStore.LoadConfig().LicenseKey);
            Assert.Equal(LicenseStatus.Trial, LicenseService.GetLicenseStatus(config).GetStatus());
        }

        [Fact]
        public void ActivationRejectsBadInputAndNoServer()
        {
            TestPlace.NewDataDir();
            // The license URL names a free port with no listener, so a well-formed key reaches the
            // network step and fails there.
            TestPlace.PointAtNoServer();
            var config = new AppConfig();
            string message;
            // Checks run in order: blank input gives Lic_Empty, a short key gives Lic_BadFormat,
            // and only a well-formed key reaches the network, whose message begins with
            // Lic_NetFail and may carry more detail.
            Assert.False(LicenseService.ActivateLicense(config, "  ", null, out message));
            Assert.Equal(Lang.Get("Lic_Empty"), message);
            Assert.False(LicenseService.ActivateLicense(config, "ABCD-1234", null, out message));
            Assert.Equal(Lang.Get("Lic_BadFormat"), message);
            Assert.False(LicenseService.ActivateLicense(config, WellFormedKey, null, out message));
            Assert.StartsWith(Lang.Get("Lic_NetFail"), message);
            Assert.Null(config.LicenseKey);
        }

        [Fact]
        public void ResendNeedsAnEmailAndIsRefused()
        {
            string dir = TestPlace.NewDataDir();
            var config = new AppConfig();
            string message;
            // The address is rejected locally before any request, so no server is needed for
            // "nobody".
            Assert.False(LicenseService.RequestTrialKey(config, "nobody", out message));
            Assert.Equal(Lang.Get("Lic_BadEmail"), message);
            using (TestPlace.StartStandIn(dir))
                Assert.False(LicenseService.RequestTrialKey(config, "me@example.com", out message));
            Assert.Equal(Lang.Get("Lic_KeyNotFound"), message);
        }

        [Fact]
        public void VerifyAndReleaseNeedAKey()
        {
            TestPlace.NewDataDir();
            var config = new AppConfig();
            string message;
            // Without a key, both calls fail with Lic_NoOnlineKey before any request, which is why
            // no URL is set here.
            Assert.False(LicenseService.ValidateLicense(config, out message));
            Assert.Equal(Lang.Get("Lic_NoOnlineKey"), message);
            Assert.False(LicenseService.DeactivateLicense(config, out message));
            Assert.Equal(Lang.Get("Lic_NoOnlineKey"), message);
        }

        [Fact]
        public void MachineCodeHasFourGroups()
        {
            // Only the shape is checked: four groups of four uppercase hex digits.
            Assert.Matches("^[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}$", LicenseService.GetMachineFingerprint());
        }
    }
}
