/*
 * Works out whether the program runs as a trial or under an activated key, and wraps the
 * LicenseClient calls that activate, validate, deactivate or request a trial key. GetLicenseStatus
 * never goes online: with no LicenseKey it counts trial days from a start date kept in AppConfig
 * and, unless an environment variable turns it off, mirrored under HKCU in the registry; with a
 * key it reads the cached expiry and invalid stamps. ActivateLicense, ValidateLicense and
 * DeactivateLicense write those cached fields back through ConfigStore.SaveConfig, so their
 * outcome decides what the next offline GetLicenseStatus reports. The device code sent to the
 * server is a SHA-256 digest of hardware values, computed once per process and kept in a static
 * field.
 */
namespace FileScanning
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public static class LicenseService
    {
        // -------- 试用版（离线） --------

        /// <summary>试用期整天数。</summary>
        public const int TrialPeriodDays = 7;
        /// <summary>
        /// 授权到期后的宽限天数：超出后状态为已过期。
        /// </summary>
        public const int LicenseGraceDays = 30;

        public const int TrialWarningDays = 7;
        /// <summary>在线校验最小间隔（小时），避免频繁联网。</summary>
        public const int RecheckIntervalHours = 24;

        /// <summary>未授权时单次批量数量的上限，超出部分截断。</summary>
        public const int MaxUnlicensedDays = 50;

        /// <summary>
        /// HKCU subkey that holds the mirrored trial start and used-day values; it is created on
        /// first write.
        /// </summary>
        private const string RegistryKeyPath = "Software\\WELVIZA\\PathPick";
        private const string TrialStartValueName = "TrialStart";
        private const string TrialUsedValueName = "TrialUsed";

        // 设备绑定码缓存
        private static string cachedFingerprint;

        /// <summary>
        /// 限制单次批量数量：负数按 0 处理，未授权时最多 <see cref="MaxUnlicensedDays"/> 个。
        /// </summary>
        public static int ClampDays(int count, bool licensed)
        {
            // Worked example: ClampDays(-3, true) gives 0, ClampDays(80, false) gives 50 and
            // ClampDays(80, true) gives 80, so only unlicensed callers are capped.
            if (count < 0) { return 0; }
            if (!licensed && count > MaxUnlicensedDays) { return MaxUnlicensedDays; }
            return count;
        }

        private static bool UseRegistryMirror()
        {
            // The mirror is on unless the environment variable named by the decoded string has a
            // non-blank value, so an unset variable keeps registry mirroring active.
            return string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(StringDecoding.StringDecoder.GetString16()));
        }

        /// <summary>
        /// 评估当前授权状态（完全离线，不联网）。
        /// </summary>
        public static LicenseInfo GetLicenseStatus(PathPick.Core.AppConfig config)
        {
            LicenseInfo info = new LicenseInfo();
            config = PathPick.Core.AppConfig.Ensure(config);

            // A blank or whitespace key takes the trial branch; any other text is treated as an
            // activated key, even before it has been validated online.
            if (string.IsNullOrWhiteSpace(config.LicenseKey))
            {
                // ----- 试用版 -----
                info.SetKey(GetMachineFingerprint());
                DateTime trialStart = GetTrialStart(config);
                // Taking the larger of the stored count and the elapsed whole days keeps days used
                // from going down when the clock is set back. Example: stored 2 and start 3.6 days
                // ago gives floor 3, so 3 is used and saved.
                int daysUsed = Math.Max(config.TrialDaysUsed, (int)Math.Floor((DateTime.UtcNow - trialStart).TotalDays));
                // Only reachable when the stored count is itself negative and the start lies in
                // the future; the result is clamped to zero days used.
                if (daysUsed < 0) { daysUsed = 0; }

                // Config is saved only when the count grows, so repeated calls on the same day do
                // not rewrite the file.
                if (daysUsed > config.TrialDaysUsed)
                {
                    config.TrialDaysUsed = daysUsed;
                    ConfigStore.SaveConfig(config);
                    // 仅在启用注册表镜像时同步已用天数
                    if (UseRegistryMirror()) { WriteRegistryTrialUsed(daysUsed); }
                }

                // With 7 trial days and 3 used, daysLeft is 4 and is reported through the used
                // count; at 7 or more used the trial counts as expired.
                int daysLeft = TrialPeriodDays - daysUsed;
                if (daysLeft <= 0)
                {
                    info.SetStatus(LicenseStatus.TrialExpired);
                    // An expired trial reports zero remaining days instead of a negative number.
                    info.SetUsedCount(0);
                    info.SetMessage(PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString107()));
                }
                else
                {
                    info.SetStatus(LicenseStatus.Trial);
                    info.SetUsedCount(daysLeft);
                    info.SetMessage(PathPick.Localization.Lang.F(StringDecoding.StringDecoder.GetString108(), daysLeft));
                }
                return info;
            }

            // ----- 已激活 -----
            info.SetKey(GetMachineFingerprint()); // 绑定码（供发号使用）

            // Any recorded invalid stamp wins over the expiry date, so a key marked invalid stays
            // Revoked until ActivateLicense or a successful ValidateLicense clears the field.
            if (!string.IsNullOrWhiteSpace(config.LicenseInvalidUtc))
            {
                info.SetStatus(LicenseStatus.Revoked);
                info.SetMessage(PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString109()));
                return info;
            }

            // ParseUtc returns DateTime.MinValue for a missing or unparseable value, which is the
            // sign that no expiry has been cached yet.
            DateTime expireUtc = ParseUtc(config.LicenseExpireUtc);
            if (expireUtc == DateTime.MinValue)
            {
                // 未缓存到期日：允许使用，天数未知
                info.SetStatus(LicenseStatus.Active);
                // int.MaxValue stands for an unknown number of remaining days while no expiry date
                // is cached.
                info.SetUsedCount(int.MaxValue);
                info.SetMessage(PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString110()));
                return info;
            }

            // The key stays usable for LicenseGraceDays after expiry; only past that point does
            // the status become Expired, and no remaining-day count is set here.
            if (DateTime.UtcNow > expireUtc.AddDays(LicenseGraceDays))
            {
                info.SetStatus(LicenseStatus.Expired);
                info.SetMessage(PathPick.Localization.Lang.F(StringDecoding.StringDecoder.GetString111(), LicenseGraceDays));
                return info;
            }

            info.SetStatus(LicenseStatus.Active);
            // Ceiling rounds partial days up: expiry in 2.3 days gives 3. One day after expiry,
            // -1.0 gives -1; in the first partial day after expiry, -0.5 rounds to 0, so the
            // expiry-date message still shows with 0 days.
            int daysRemaining = (int)Math.Ceiling((expireUtc - DateTime.UtcNow).TotalDays);
            info.SetUsedCount(daysRemaining < 0 ? 0 : daysRemaining);
            // The max count is the number of days left until the grace period ends. Example:
            // expired 5.2 days ago gives ceil(24.8) = 25, which the grace-period message shows.
            info.SetMaxCount(Math.Max(0, (int)Math.Ceiling((expireUtc.AddDays(LicenseGraceDays) - DateTime.UtcNow).TotalDays)));
            info.SetMessage(daysRemaining >= 0
                ? PathPick.Localization.Lang.F(StringDecoding.StringDecoder.GetString113(), FormatLocal(expireUtc), daysRemaining)
                : PathPick.Localization.Lang.F(StringDecoding.StringDecoder.GetString112(), info.GetMaxCount()));
            return info;
        }

        // -------- 激活 / 试用 --------

        /// <summary>
        /// 激活授权码：规范化并校验格式后，连同本机绑定码提交服务端。
        /// </summary>
        public static bool ActivateLicense(PathPick.Core.AppConfig config, string key, string email, out string message)
        {
            message = null;
            // Only this method checks config for null; the other online methods dereference it
            // directly, so callers must pass a real config.
            if (config == null) { message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString114()); return false; }

            string normalizedKey = NormalizeKey(key);
            // NormalizeKey returns null only for blank input; other malformed keys come back
            // non-empty and are rejected by IsValidKeyFormat.
            if (string.IsNullOrEmpty(normalizedKey)) { message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString115()); return false; }
            if (!IsValidKeyFormat(normalizedKey)) { message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString116()); return false; }

            string fingerprint = GetMachineFingerprint();
            ApiResult result = LicenseClient.ActivateLicense(config, normalizedKey, fingerprint, email);
            // A network error leaves config untouched; the response body, if any, is added to the
            // message between two decoded separators.
            if (result.GetNetworkError())
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString117())
                    + (string.IsNullOrWhiteSpace(result.GetBody())
                        ? string.Empty
                        : StringDecoding.StringDecoder.GetString118() + result.GetBody() + StringDecoding.StringDecoder.GetString119());
                return false;
            }
            // The key must be both accepted and reported valid; TranslateServerError returns null
            // only for a blank body, so the generic message appears only then.
            if (!result.GetSuccess() || !result.GetValid())
            {
                message = TranslateServerError(result.GetBody()) ?? PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString120());
                return false;
            }

            // All activation fields are taken from the server result and stored together. Config
            // is saved once at the end, so a failure earlier in the method leaves the previous
            // license state on disk.
            config.LicenseKey = normalizedKey;
            config.LicenseExpireUtc = result.GetPlanKey();
            config.LicensePlanKey = result.GetEmail();
            config.LicenseLastCheckUtc = DateTime.UtcNow.ToString(StringDecoding.StringDecoder.GetString121(), CultureInfo.InvariantCulture); // 记录校验时间，推后在线复核
            // Clearing the invalid stamp lifts a previous revocation so GetLicenseStatus can
            // report Active again.
            config.LicenseInvalidUtc = null;
            // A blank email leaves the stored LicenseEmail unchanged; a non-blank one is saved
            // trimmed.
            if (!string.IsNullOrWhiteSpace(email)) { config.LicenseEmail = email.Trim(); }
            ConfigStore.SaveConfig(config);

            message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString122());
            return true;
        }

        /// <summary>申请试用授权码（需提供邮箱）。</summary>
        public static bool RequestTrialKey(PathPick.Core.AppConfig config, string email, out string message)
        {
            message = null;
            // The only email check is that a '@' appears somewhere in it; anything further is left
            // to the server.
            if (config == null || string.IsNullOrWhiteSpace(email) || email.IndexOf('@') < 0)
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString123());
                return false;
            }

            // The request goes through LicenseClient.CheckLicense with just config and email; no
            // device code is sent and config is not changed on any path.
            ApiResult result = LicenseClient.CheckLicense(config, email);
            if (result.GetNetworkError())
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString117());
                return false;
            }
            if (!result.GetSuccess())
            {
                message = TranslateServerError(result.GetBody()) ?? PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString124());
                return false;
            }

            // 注意：不写 LicenseKey —— 领码 ≠ 激活，仍按试用版计天数
            message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString125());
            return true;
        }

        /// <summary>注销当前授权码，回到试用版（会清掉校验缓存）。</summary>
        public static bool DeactivateLicense(PathPick.Core.AppConfig config, out string message)
        {
            message = null;
            // A precondition for this method: config must not be null, since its key is read
            // without a null check.
            if (string.IsNullOrWhiteSpace(config.LicenseKey))
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString126());
                return false;
            }

            // The server call uses the stored key, the device code and the stored email; local
            // fields are cleared only after the server accepts the request.
            ApiResult result = LicenseClient.RenewLicense(config, config.LicenseKey, GetMachineFingerprint(), config.LicenseEmail);
            if (result.GetNetworkError())
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString117());
                return false;
            }
            if (!result.GetSuccess() || !result.GetValid())
            {
                message = TranslateServerError(result.GetBody()) ?? PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString127());
                return false;
            }

            // TrialStartUtc and TrialDaysUsed are untouched, so after deactivation
            // GetLicenseStatus resumes the old trial count instead of starting a new one.
            // LicenseEmail and LicenseLastCheckUtc are also kept.
            config.LicenseKey = null;
            config.LicenseExpireUtc = null;
            config.LicensePlanKey = null;
            config.LicenseInvalidUtc = null;
            ConfigStore.SaveConfig(config);
            message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString128());
            return true;
        }

        /// <summary>
        /// 联网复核当前授权码；服务端判定授权码已作废时记录作废时间。
        /// </summary>
        public static bool ValidateLicense(PathPick.Core.AppConfig config, out string message)
        {
            message = null;
            if (string.IsNullOrWhiteSpace(config.LicenseKey))
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString126());
                return false;
            }

            // The check is made through LicenseClient.Register with the stored key and device
            // code; a network error returns early without writing anything, so being offline never
            // marks a key invalid.
            ApiResult result = LicenseClient.Register(config, config.LicenseKey, GetMachineFingerprint());
            if (result.GetNetworkError())
            {
                message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString117());
                return false;
            }
            if (!result.GetSuccess() || !result.GetActive())
            {
                string translated = TranslateServerError(result.GetBody());
                // A non-null translation means the body was non-blank; the key is stamped invalid
                // only when the body also holds one of the revocation markers, several of which
                // TranslateServerError also matches.
                if (translated != null && IsRevocationError(result.GetBody()))
                {
                    config.LicenseInvalidUtc = DateTime.UtcNow.ToString(StringDecoding.StringDecoder.GetString121(), CultureInfo.InvariantCulture);
                    ConfigStore.SaveConfig(config);
                }
                message = translated ?? PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString109());
                return false;
            }

            // A successful check refreshes the cached expiry and last-check time and clears any
            // invalid stamp, undoing an earlier revocation.
            config.LicenseExpireUtc = result.GetPlanKey();
            config.LicenseLastCheckUtc = DateTime.UtcNow.ToString(StringDecoding.StringDecoder.GetString121(), CultureInfo.InvariantCulture);
            config.LicenseInvalidUtc = null;
            ConfigStore.SaveConfig(config);
            message = PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString129());
            return true;
        }

        /// <summary>
        /// 距上次在线复核超过指定小时时做一次静默复核（结果忽略）。
        /// </summary>
        public static void RefreshLicenseIfDue(PathPick.Core.AppConfig config, int intervalHours = RecheckIntervalHours)
        {
            // Trial users are never checked online from here.
            if (string.IsNullOrWhiteSpace(config.LicenseKey)) { return; }
            DateTime lastCheck = ParseUtc(config.LicenseLastCheckUtc);
            // With the default 24 hours, a check made 23.5 hours ago is skipped and one 25 hours
            // ago is repeated. A missing or unreadable last-check time always triggers a check.
            if (lastCheck != DateTime.MinValue && (DateTime.UtcNow - lastCheck).TotalHours < intervalHours) { return; }
            string ignored;
            // The result is ignored, but ValidateLicense still saves config on success or
            // revocation. A network error does not update LicenseLastCheckUtc, so the next call
            // tries again.
            ValidateLicense(config, out ignored);
        }

        /// <summary>返回试用起始 UTC；必要时落盘。</summary>
        public static DateTime GetTrialStart(PathPick.Core.AppConfig config)
        {
            // 优先读注册表中的起始时间，其次读配置；都没有时以当前时间起算
            bool useRegistry = UseRegistryMirror();
            // When mirroring is on, the registry value wins over config if the two disagree.
            DateTime registryStart = useRegistry ? ReadRegistryTrialStart() : DateTime.MinValue;
            if (registryStart != DateTime.MinValue) { return registryStart; }

            DateTime configStart = ParseUtc(config.TrialStartUtc);
            if (configStart != DateTime.MinValue)
            {
                // A date found only in config is copied into the registry so later calls read it
                // from there.
                if (useRegistry) { WriteRegistryTrialStart(configStart); }
                return configStart;
            }

            // With no stored start anywhere, the trial begins now; the date is saved to config
            // and, if mirroring is on, to the registry as well.
            DateTime now = DateTime.UtcNow;
            config.TrialStartUtc = now.ToString(StringDecoding.StringDecoder.GetString121(), CultureInfo.InvariantCulture);
            ConfigStore.SaveConfig(config);
            if (useRegistry) { WriteRegistryTrialStart(now); }
            return now;
        }

        // -------- 设备指纹 --------

        /// <summary>本机设备绑定码（硬件信息 SHA256 的前 8 字节，每 2 字节一组）。</summary>
        public static string GetMachineFingerprint()
        {
            // The value is computed once per process and then reused from the static field.
            if (!string.IsNullOrEmpty(cachedFingerprint)) { return cachedFingerprint; }

            string first = QueryWmi(StringDecoding.StringDecoder.GetString130(), StringDecoding.StringDecoder.GetString131());
            string second = QueryWmi(StringDecoding.StringDecoder.GetString132(), StringDecoding.StringDecoder.GetString133());
            string volumeSerial = GetSystemVolumeSerial();                            // 系统盘卷序列号
            // The three parts are joined with a decoded separator. A null part becomes empty, so a
            // missing source changes the digest without throwing.
            string source = (first ?? string.Empty) + StringDecoding.StringDecoder.GetString134() + (second ?? string.Empty) + StringDecoding.StringDecoder.GetString134() + (volumeSerial ?? string.Empty);
            // The fallback is used only when all three hardware values are missing; it hashes a
            // decoded prefix plus the machine id, or the machine name.
            if (string.IsNullOrEmpty(first) && string.IsNullOrEmpty(second) && string.IsNullOrEmpty(volumeSerial))
            {
                source = StringDecoding.StringDecoder.GetString135() + GetMachineId();  // 兜底：硬件信息都取不到时使用
            }

            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
            }

            // Only the first 8 of the 32 digest bytes are used, each formatted with the decoded
            // format string.
            StringBuilder builder = new StringBuilder(19);
            for (int i = 0; i < 8; i++)
            {
                // A dash goes before bytes 2, 4 and 6, giving four groups of two bytes each.
                if (i > 0 && i % 2 == 0) { builder.Append('-'); }
                builder.Append(hash[i].ToString(StringDecoding.StringDecoder.GetString136(), CultureInfo.InvariantCulture));
            }
            cachedFingerprint = builder.ToString();
            return cachedFingerprint;
        }

        // -------- 工具 --------

        public static DateTime ParseUtc(string text)
        {
            // DateTime.MinValue is the shared "no value" result, for blank and for unparseable
            // text alike, and callers compare against it.
            if (string.IsNullOrWhiteSpace(text)) { return DateTime.MinValue; }
            DateTime parsed;
            // AssumeUniversal reads text without an offset as UTC, and AdjustToUniversal converts
            // text with an offset to UTC, so the result is always UTC.
            if (DateTime.TryParse(
                text,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                out parsed))
            {
                return parsed;
            }
            return DateTime.MinValue;
        }

        public static string FormatLocal(DateTime utc)
        {
            try
            {
                // Converts to local time for display; if the conversion throws, the UTC value is
                // shown with the same format.
                DateTime local = utc.ToLocalTime();
                return local.ToString(StringDecoding.StringDecoder.GetString137(), CultureInfo.InvariantCulture);
            }
            catch
            {
                return utc.ToString(StringDecoding.StringDecoder.GetString137(), CultureInfo.InvariantCulture);
            }
        }

        private static string NormalizeKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) { return null; }
            StringBuilder builder = new StringBuilder(20);
            // Only ASCII A–Z and 0–9 are kept after upper-casing, so dashes, spaces and other
            // characters are dropped.
            string upper = key.Trim().ToUpperInvariant();
            foreach (char c in upper)
            {
                if ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')) { builder.Append(c); }
            }

            // If exactly 20 characters remain they are laid out as five groups of four; otherwise
            // the trimmed, upper-cased input is returned as-is. Example: "abcd efgh-ijkl mnop
            // qrst" yields 20 characters and is regrouped.
            if (builder.Length != 20) { return key.Trim().ToUpperInvariant(); }
            string compact = builder.ToString();
            return string.Format(
                CultureInfo.InvariantCulture,
                StringDecoding.StringDecoder.GetString138(),
                compact.Substring(0, 4),
                compact.Substring(4, 4),
                compact.Substring(8, 4),
                compact.Substring(12, 4),
                compact.Substring(16, 4));
        }

        private static bool IsValidKeyFormat(string key)
        {
            // Two decoded separators are removed before counting; the remainder must be exactly 20
            // characters.
            string compact = key.Replace(StringDecoding.StringDecoder.GetString139(), string.Empty).Replace(StringDecoding.StringDecoder.GetString140(), string.Empty);
            if (compact.Length != 20) { return false; }
            // char.IsLetterOrDigit also accepts non-ASCII letters and digits, so this check is
            // looser than the filter in NormalizeKey.
            foreach (char c in compact) { if (!char.IsLetterOrDigit(c)) { return false; } }
            return true;
        }

        private static string TranslateServerError(string body)
        {
            if (string.IsNullOrWhiteSpace(body)) { return null; }
            // Matching ignores case and checks the markers in order; the first match decides the
            // localized message.
            string lower = body.ToLowerInvariant();
            if (lower.Contains(StringDecoding.StringDecoder.GetString141())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString142()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString143())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString144()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString145())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString146()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString147())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString148()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString149())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString150()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString90())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString151()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString152())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString153()); }
            if (lower.Contains(StringDecoding.StringDecoder.GetString154()) || lower.Contains(StringDecoding.StringDecoder.GetString155())) { return PathPick.Localization.Lang.Get(StringDecoding.StringDecoder.GetString156()); }
            // An unmatched non-blank body is returned as-is, so callers show the raw server text
            // instead of their generic fallback.
            return body;
        }

        private static bool IsRevocationError(string body)
        {
            // A blank body never counts as revocation; this keeps ValidateLicense from stamping
            // the key invalid without a server reason.
            if (string.IsNullOrWhiteSpace(body)) { return false; }
            string lower = body.ToLowerInvariant();
            return lower.Contains(StringDecoding.StringDecoder.GetString143()) || lower.Contains(StringDecoding.StringDecoder.GetString145()) || lower.Contains(StringDecoding.StringDecoder.GetString147())
                || lower.Contains(StringDecoding.StringDecoder.GetString141()) || lower.Contains(StringDecoding.StringDecoder.GetString157()) || lower.Contains(StringDecoding.StringDecoder.GetString158());
        }

        private static string QueryWmi(string query, string propertyName)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    // Returns the first non-empty trimmed value of the property among all results;
                    // with no such value, or on any exception, the result is null.
                    foreach (ManagementBaseObject item in results)
                    {
                        object value = item[propertyName];
                        if (value != null)
                        {
                            string text = value.ToString().Trim();
                            if (text.Length > 0) { return text; }
                        }
                    }
                }
            }
            catch
            {
                // 无 WMI 权限或不支持时忽略
            }
            return null;
        }

        private static string GetSystemVolumeSerial()
        {
            try
            {
                // The volume is the root of the system folder; if no root can be found, a decoded
                // root string is used instead.
                string root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                if (string.IsNullOrEmpty(root)) { root = StringDecoding.StringDecoder.GetString159(); }

                uint serialNumber, maxComponentLength, fileSystemFlags;
                StringBuilder volumeName = new StringBuilder(64);
                StringBuilder fileSystemName = new StringBuilder(64);
                // The Win32 GetVolumeInformation call fills the serial through an out parameter; a
                // false return gives null, the same as an exception.
                if (PathPick.Core.NativeMethods.GetVolumeInformation(
                    root, volumeName, volumeName.Capacity, out serialNumber, out maxComponentLength, out fileSystemFlags, fileSystemName, fileSystemName.Capacity))
                {
                    return serialNumber.ToString(StringDecoding.StringDecoder.GetString160(), CultureInfo.InvariantCulture);
                }
            }
            catch
            {
                // 忽略
            }
            return null;
        }

        private static string GetMachineId()
        {
            try
            {
                // Reads from the 64-bit registry view of HKLM; a missing subkey gives null, which
                // the using statement and the following check both handle.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(
                    Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                    .OpenSubKey(StringDecoding.StringDecoder.GetString161()))
                {
                    if (key != null)
                    {
                        object value = key.GetValue(StringDecoding.StringDecoder.GetString162());
                        if (value != null) { return value.ToString(); }
                    }
                }
            }
            catch
            {
                // 读取失败时退回机器名
            }
            // Reached when the key or value is missing or reading throws, so the fallback always
            // produces some text.
            return Environment.MachineName;
        }

        private static DateTime ReadRegistryTrialStart()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryKeyPath))
                {
                    if (key != null)
                    {
                        object value = key.GetValue(TrialStartValueName);
                        if (value != null)
                        {
                            long ticks;
                            // The value is stored as a UTC tick count in string form; a
                            // non-numeric or non-positive value is treated as no stored start.
                            if (long.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
                                && ticks > 0)
                            {
                                return new DateTime(ticks, DateTimeKind.Utc);
                            }
                        }
                    }
                }
            }
            catch
            {
                // 忽略
            }
            return DateTime.MinValue;
        }

        private static void WriteRegistryTrialStart(DateTime start)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
                {
                    if (key != null)
                    {
                        // The value is converted to UTC before its ticks are stored, so
                        // ReadRegistryTrialStart can rebuild it with DateTimeKind.Utc.
                        key.SetValue(TrialStartValueName, start.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch
            {
                // 忽略
            }
        }

        private static void WriteRegistryTrialUsed(int daysUsed)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
                {
                    if (key != null)
                    {
                        // Only written here; GetLicenseStatus takes days used from config and
                        // elapsed time, not from this value. Write failures are ignored.
                        key.SetValue(TrialUsedValueName, daysUsed.ToString(CultureInfo.InvariantCulture), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch
            {
                // 忽略
            }
        }
    }
}
