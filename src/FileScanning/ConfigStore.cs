/*
 * Loads and saves the settings as one JSON file, using JavaScriptSerializer in both directions.
 * Each call works out the folder again, so a change to the environment variable moves later reads
 * and writes. ErrorLogger records failures instead of letting them throw, and a failed load falls
 * back to a fresh AppConfig.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace FileScanning {
    /// <summary>Keeps the settings as JSON in the data folder: PATHPICK_DATA_DIR, else %LOCALAPPDATA%\WELVIZA PathPick.</summary>
    public static class ConfigStore {
        private const string FileName = "config.json";

        internal static string DataFolder() {
            // StringDecoder supplies the variable's name. A missing or blank value falls back to a
            // fixed subfolder of the user's local application data.
            var folder = Environment.GetEnvironmentVariable(StringDecoding.StringDecoder.GetString16());
            return String.IsNullOrWhiteSpace(folder)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WELVIZA PathPick")
                : folder;
        }

        /// <summary>The saved settings; the defaults when there is no file or it can't be read.</summary>
        public static PathPick.Core.AppConfig LoadConfig() {
            try {
                var path = Path.Combine(DataFolder(), FileName);
                if (File.Exists(path))
                    return PathPick.Core.AppConfig.Ensure(new JavaScriptSerializer().Deserialize<PathPick.Core.AppConfig>(File.ReadAllText(path, Encoding.UTF8)));
            } catch (Exception ex) {
                ErrorLogger.LogException("ConfigStore.LoadConfig", ex);
            }

            // Reached when the file doesn't exist, or when reading or deserializing it threw.
            return new PathPick.Core.AppConfig();
        }

        public static void SaveConfig(
            PathPick.Core.AppConfig config) {
            try {
                // CreateDirectory does nothing when the folder already exists, so the first save
                // on a new machine works.
                Directory.CreateDirectory(DataFolder());
                File.WriteAllText(Path.Combine(DataFolder(), FileName), new JavaScriptSerializer().Serialize(config), Encoding.UTF8);
            } catch (Exception ex) {
                ErrorLogger.LogException("ConfigStore.SaveConfig", ex);
            }
        }
    }
}
