/*
 * Wraps a FileEntry for display in a list row, taking the kind text from localized strings and a
 * readable size that stays blank for folders and for sizes of zero or less; the constructor reads
 * the entry at once, so it needs a non-null item.
 */
using System.Globalization;
using PathPick.Localization;
using FileScanning;

namespace PathPick.UI
{
    /// <summary>RowItem：列表行的显示包装。</summary>
    public sealed class RowItem
    {
        public FileEntry Item { get; private set; }
        public string FullPath { get { return Item.FullPath(); } }
        public string KindText { get; private set; }
        public string SizeText { get; private set; }

        public RowItem(FileEntry item)
        {
            Item = item;
            KindText = item.IsDirectory() ? Lang.Get("Kind_Folder") : Lang.Get("Kind_File");
            SizeText = (item.IsDirectory() || item.Size() <= 0) ? string.Empty : FormatSize(item.Size());
        }

        private static string FormatSize(long bytes)
        {
            // Divides by 1024 per step and rounds to one decimal, dropping a trailing .0: 1536
            // gives 1.5 KB and 1048576 gives 1 MB.
            if (bytes < 1024) return bytes + " B";
            if (bytes < 1024 * 1024) return (bytes / 1024.0).ToString("0.#", CultureInfo.InvariantCulture) + " KB";
            if (bytes < 1024L * 1024 * 1024) return (bytes / 1024.0 / 1024.0).ToString("0.#", CultureInfo.InvariantCulture) + " MB";
            return (bytes / 1024.0 / 1024.0 / 1024.0).ToString("0.#", CultureInfo.InvariantCulture) + " GB";
        }
    }
}
