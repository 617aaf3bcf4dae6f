/*
 * Sends licence actions to the server as JSON POSTs to a base address plus the action name, and
 * turns every outcome into an ApiResult instead of throwing. Each public method picks an action
 * and which of key, machine fingerprint and e-mail to send. A response with an HTTP error status
 * is still parsed, because its body carries the server's answer. Only a failure that brings back
 * no response at all sets the network-error flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace FileScanning {
    /// <summary>
    /// The licence server's client: posts JSON over HTTP and reads the JSON answer.
    /// Its address is UpdateChecker.LicenseUrl, or PATHPICK_LICENSE_URL when that is set.
    /// </summary>
    public static class LicenseClient {
        public static ApiResult ActivateLicense(
            PathPick.Core.AppConfig config,
            string key,
            string fingerprint,
            string email) => Post("activate", key, fingerprint, email);

        /// <summary>Asks the server to send the key of this e-mail address again.</summary>
        public static ApiResult CheckLicense(
            PathPick.Core.AppConfig config,
            string email) => Post("resend", null, null, email);

        /// <summary>Releases this computer from the key.</summary>
        public static ApiResult RenewLicense(
            PathPick.Core.AppConfig config,
            string key,
            string fingerprint,
            string email) => Post("deactivate", key, fingerprint, email);

        /// <summary>Checks the key of this computer online again.</summary>
        public static ApiResult Register(
            PathPick.Core.AppConfig config,
            string key,
            string fingerprint) => Post("validate", key, fingerprint, config.LicenseEmail);

        private static ApiResult Post(
            string action,
            string key,
            string fingerprint,
            string email) {
            var serializer = new JavaScriptSerializer();
            var result = new ApiResult();
            string answer;
            try {
                // The environment variable, when set, takes precedence over
                // UpdateChecker.LicenseUrl.
                var baseUrl = Environment.GetEnvironmentVariable("PATHPICK_LICENSE_URL") ?? UpdateChecker.LicenseUrl;
                // Trimming trailing slashes keeps a single slash at the join, so a base ending in
                // "/" plus "validate" still gives base/validate.
                var request = (HttpWebRequest)WebRequest.Create(baseUrl.TrimEnd('/') + "/" + action);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.Timeout = UpdateChecker.RequestTimeoutMs;
                request.ReadWriteTimeout = UpdateChecker.RequestTimeoutMs;
                // Null arguments are serialized as JSON null; resend, for example, sends only the
                // product and the e-mail.
                var payload = Encoding.UTF8.GetBytes(serializer.Serialize(new Dictionary<string, object> {
                    { "product", UpdateChecker.ProductId },
                    { "key", key },
                    { "machine", fingerprint },
                    { "email", email }
                }));
                using (var stream = request.GetRequestStream())
                    stream.Write(payload, 0, payload.Length);
                answer = Read(request.GetResponse());
            } catch (WebException ex) when (ex.Response != null) {
                answer = Read(ex.Response);
            } catch (Exception ex) {
                // Any other failure (no connection, timeout, bad address) flags a network error
                // and keeps the exception's message as the body.
                result.networkError = true;
                result.body = ex.Message;
                return result;
            }

            Dictionary<string, object> values = null;
            try {
                // A body that isn't a JSON object, such as an HTML error page, makes Deserialize
                // throw and leaves values null.
                values = serializer.Deserialize<Dictionary<string, object>>(answer);
            } catch {
            }

            // An unparsed answer is passed back raw, with every flag false.
            if (values == null) {
                result.body = answer;
                return result;
            }

            // A missing field, or one of the wrong type, reads as false or null rather than
            // failing.
            result.success = Flag(values, "success");
            result.valid = Flag(values, "valid");
            result.active = Flag(values, "active");
            result.body = Text(values, "error");
            // "expires" is stored in planKey and "plan" in email, matching what ApiResult's
            // accessors document.
            result.planKey = Text(values, "expires");
            result.email = Text(values, "plan");
            return result;
        }

        private static string Read(
            WebResponse response) {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Only a real JSON true counts; the string "true" or the number 1 yields false.
        /// </summary>
        private static bool Flag(
            Dictionary<string, object> values,
            string name) => values.TryGetValue(name, out var value) && value is bool flag && flag;

        /// <summary>
        /// Non-string values such as numbers are turned into text with Convert.ToString, which uses
        /// the current culture.
        /// </summary>
        private static string Text(
            Dictionary<string, object> values,
            string name) => values.TryGetValue(name, out var value) && value != null ? Convert.ToString(value) : null;
    }
}
