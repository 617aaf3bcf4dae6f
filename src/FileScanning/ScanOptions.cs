/*
 * Holds the settings used to format a path list: the output fields, four flags, an optional
 * relative base, a prefix, a suffix and a separator. Every setting is a public read method paired
 * with a public write overload. The constructor supplies defaults, and Clone makes a copy with its
 * own field list.
 */
using System.Collections.Generic;

namespace FileScanning {
    public sealed class ScanOptions {
        private List<OutputField> fields;
        private bool stripQuotes;
        private bool trimSpace;
        private bool removeDuplicates;
        private bool ignoreCaseForDuplicates;
        private string relativeBase;
        private string prefix;
        private string suffix;
        private string separator;

        /// <summary>
        /// Returns the stored list itself. Calling Clear or Add on it, as SelfTest does, edits
        /// these options directly.
        /// </summary>
        public List<OutputField> Fields() => fields;
        public void Fields(
            List<OutputField> value) => fields = value;

        public bool StripQuotes() => stripQuotes;
        public void StripQuotes(
            bool value) => stripQuotes = value;

        public bool TrimSpace() => trimSpace;
        public void TrimSpace(
            bool value) => trimSpace = value;

        public bool RemoveDuplicates() => removeDuplicates;
        public void RemoveDuplicates(
            bool value) => removeDuplicates = value;

        public bool IgnoreCaseForDuplicates() => ignoreCaseForDuplicates;
        public void IgnoreCaseForDuplicates(
            bool value) => ignoreCaseForDuplicates = value;

        public string RelativeBase() => relativeBase;
        public void RelativeBase(
            string value) => relativeBase = value;

        public string Prefix() => prefix;
        public void Prefix(
            string value) => prefix = value;

        public string Suffix() => suffix;
        public void Suffix(
            string value) => suffix = value;

        public string Separator() => separator;
        public void Separator(
            string value) => separator = value;

        /// <summary>
        /// The field list starts with FullPath alone and all four flags start true. RelativeBase,
        /// Prefix and Suffix stay null. The separator comes from StringDecoder.GetString37.
        /// </summary>
        public ScanOptions() {
            Fields(new List<OutputField> { OutputField.FullPath });
            StripQuotes(true);
            TrimSpace(true);
            RemoveDuplicates(true);
            IgnoreCaseForDuplicates(true);
            Separator(StringDecoding.StringDecoder.GetString37());
        }

        /// <summary>
        /// Clone starts from the constructor's defaults and then overwrites every setting with this
        /// instance's values. The field list is copied into a new List, so editing the copy's
        /// fields leaves the original untouched. If Fields was set to null, the List constructor
        /// throws ArgumentNullException.
        /// </summary>
        public ScanOptions Clone() {
            var copy = new ScanOptions();
            copy.Fields(new List<OutputField>(Fields()));
            copy.StripQuotes(StripQuotes());
            copy.TrimSpace(TrimSpace());
            copy.RemoveDuplicates(RemoveDuplicates());
            copy.IgnoreCaseForDuplicates(IgnoreCaseForDuplicates());
            copy.RelativeBase(RelativeBase());
            copy.Prefix(Prefix());
            copy.Suffix(Suffix());
            copy.Separator(Separator());
            return copy;
        }
    }
}
