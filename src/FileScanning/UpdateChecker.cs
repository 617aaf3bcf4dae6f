/*
 * Reports the running assembly's version and asks a JSON update endpoint whether a newer one
 * exists. CheckForUpdate fills an UpdateInfo with the local version and default page and notes
 * links, then fetches and parses the document and walks two nested objects down to one app entry,
 * whose fields override the latest version and links. A missing level, a blank latest version or
 * any exception in that path ends in MarkFallback, which flags the result but still returns it
 * with its defaults. IsNewer compares versions through NormalizeVersion so that short version
 * strings can be parsed.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;

namespace FileScanning
{
    public static class UpdateChecker
    {
        public const string ProductId = "pathpick";
        public const string ProductUrl  = "https://tools.sample-vendor.example/pathpick";
        public const string BuyUrl  = "https://tools.sample-vendor.example/buy/pathpick";
        public const string RestoreUrl  = "https://tools.sample-vendor.example/restore";
        public const string DownloadUrl = "https://tools.sample-vendor.example/downloads/PathPick.exe";
        public const string UpdatesUrl = "https://tools.sample-vendor.example/updates.json";
        public const string LicenseUrl = "https://tools.sample-vendor.example/api/license";
        /// <summary>
        /// Used for both the response timeout and the stream read/write timeout, in milliseconds (8
        /// seconds).
        /// </summary>
        internal const int RequestTimeoutMs = 8000;

        /// <summary>
        /// Formats Major, Minor and Build of the executing assembly, so Revision is dropped. A null
        /// version or any exception returns the same default string that NormalizeVersion uses for
        /// blank input.
        /// </summary>
        public static string GetVersionString()
        {
            try
            {
                Version v = Assembly.GetExecutingAssembly().GetName().Version;
                if (v == null)
                {
                    return StringDecoding.StringDecoder.GetString242();
                }

                return string.Format(
                    StringDecoding.StringDecoder.GetString243(),
                    v.Major,
                    v.Minor,
                    v.Build);
            }
            catch
            {
                return StringDecoding.StringDecoder.GetString242();
            }
        }

        /// <summary>
        /// Errors during the request and parsing are logged and turned into a fallback result
        /// instead of being thrown.
        /// </summary>
        public static UpdateInfo CheckForUpdate()
        {
            UpdateInfo result = new UpdateInfo();
            result.CurrentVersion = GetVersionString();
            result.PageUrl = StringDecoding.StringDecoder.GetString244();
            result.NotesUrl = StringDecoding.StringDecoder.GetString245();

            try
            {
                // The URL comes from a decoded string in which any occurrence of UpdatesUrl is
                // replaced by the PATHPICK_UPDATES_URL environment variable when it is set. The
                // current UTC tick count is appended, so each request URL differs.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(StringDecoding.StringDecoder.GetString246().Replace(UpdatesUrl, Environment.GetEnvironmentVariable("PATHPICK_UPDATES_URL") ?? UpdatesUrl) + DateTime.UtcNow.Ticks.ToString());
                request.Timeout = RequestTimeoutMs;
                request.ReadWriteTimeout = RequestTimeoutMs;
                request.UserAgent = StringDecoding.StringDecoder.GetString247() + result.CurrentVersion;
                // NoCacheNoStore keeps a cached copy from answering in place of the server.
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                string json;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    json = reader.ReadToEnd();
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer maps JSON objects to Dictionary<string, object>, which the
                // `as` casts below rely on. A non-object value at either level makes the cast null
                // and leads to the fallback.
                Dictionary<string, object> root = serializer.Deserialize<Dictionary<string, object>>(json);

                object appObject;
                if (root == null || !root.TryGetValue(StringDecoding.StringDecoder.GetString248(), out appObject))
                {
                    return MarkFallback(result);
                }

                Dictionary<string, object> apps = appObject as Dictionary<string, object>;
                if (apps == null)
                {
                    return MarkFallback(result);
                }

                object selected;
                if (!apps.TryGetValue(StringDecoding.StringDecoder.GetString89(), out selected))
                {
                    return MarkFallback(result);
                }

                Dictionary<string, object> app = selected as Dictionary<string, object>;
                if (app == null)
                {
                    return MarkFallback(result);
                }

                // GetValue uses Convert.ToString, so a numeric JSON value such as 2 becomes "2".
                result.LatestVersion = GetValue(app, StringDecoding.StringDecoder.GetString249());

                string pageUrl = GetValue(app, StringDecoding.StringDecoder.GetString250());
                string notesUrl = GetValue(app, StringDecoding.StringDecoder.GetString251());

                // Missing or blank links keep the defaults set before the request.
                if (!string.IsNullOrWhiteSpace(pageUrl))
                {
                    result.PageUrl = pageUrl;
                }

                if (!string.IsNullOrWhiteSpace(notesUrl))
                {
                    result.NotesUrl = notesUrl;
                }

                // Links taken from the entry stay on the result even when this returns a fallback,
                // because they were assigned above.
                if (string.IsNullOrWhiteSpace(result.LatestVersion))
                {
                    return MarkFallback(result);
                }

                result.IsFresh = true;
                // This is false whenever either string fails to parse.
                result.IsUpdateAvailable = IsNewer(result.LatestVersion, result.CurrentVersion);
                return result;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogException(StringDecoding.StringDecoder.GetString252(), ex);
                return MarkFallback(result);
            }
        }

        /// <summary>
        /// Returns false when either side does not parse and when the versions are equal, so only a
        /// strictly greater candidate counts.
        /// </summary>
        private static bool IsNewer(string candidate, string current)
        {
            Version a;
            if (!Version.TryParse(NormalizeVersion(candidate), out a))
            {
                return false;
            }

            Version b;
            if (!Version.TryParse(NormalizeVersion(current), out b))
            {
                return false;
            }

            return a > b;
        }

        /// <summary>
        /// Version.TryParse needs two to four components, so one- and two-part strings get decoded
        /// suffixes appended. Three or more parts are returned trimmed and otherwise unchanged.
        /// </summary>
        private static string NormalizeVersion(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                return StringDecoding.StringDecoder.GetString242();
            }

            string[] parts = version.Trim().Split(new char[] { '.' });
            if (parts.Length == 1)
            {
                return parts[0] + StringDecoding.StringDecoder.GetString253();
            }

            if (parts.Length == 2)
            {
                return parts[0] + StringDecoding.StringDecoder.GetString169() + parts[1] + StringDecoding.StringDecoder.GetString254();
            }

            return version.Trim();
        }

        /// <summary>
        /// Returns null for both a missing key and a present null value.
        /// </summary>
        private static string GetValue(Dictionary<string, object> values, string key)
        {
            object value;
            if (!values.TryGetValue(key, out value) || value == null)
            {
                return null;
            }

            return Convert.ToString(value);
        }

        /// <summary>
        /// IsUpdateAvailable is not touched here, so it keeps its default of false, because only
        /// the success path sets it.
        /// </summary>
        private static UpdateInfo MarkFallback(UpdateInfo info)
        {
            info.IsFresh = false;
            info.IsFallback = true;
            return info;
        }

        /// <summary>
        /// On every result CheckForUpdate returns, IsFresh and IsFallback are opposites: the
        /// success path sets only IsFresh, and MarkFallback clears it.
        /// </summary>
        public sealed class UpdateInfo
        {
            public bool IsFresh { get; set; }

            public bool IsFallback { get; set; }

            public bool IsUpdateAvailable { get; set; }

            public string CurrentVersion { get; set; }

            public string LatestVersion { get; set; }

            public string PageUrl { get; set; }

            public string NotesUrl { get; set; }
        }
    }
}
