/*
 * The orderings: none, or by path, name or natural order, each ascending or descending.
 */
namespace FileScanning {
    /// <summary>How PathListing.SortPaths orders the result.</summary>
    public enum SortMode {
        None,
        PathAscending,
        PathDescending,
        NameAscending,
        NameDescending,
        NaturalAscending,
        NaturalDescending
    }
}
