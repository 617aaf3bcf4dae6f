/*
 * Records each caught exception as a timestamped entry in a log file that sits in ConfigStore's
 * data folder.
 */
using System;
using System.IO;

namespace FileScanning {
    /// <summary>Appends errors to error.log in the data folder; never throws.</summary>
    public static class ErrorLogger {
        public static void LogException(
            string context,
            Exception exception) {
            try {
                Directory.CreateDirectory(ConfigStore.DataFolder());
                // Each entry is the UTC time in round-trip ("o") format, then the context label,
                // then the exception's full ToString, stack trace included.
                File.AppendAllText(Path.Combine(ConfigStore.DataFolder(), "error.log"),
                    DateTime.UtcNow.ToString("o") + " " + context + Environment.NewLine + exception + Environment.NewLine);
            } catch {
            }
        }
    }
}
