/*
 * Checks UpdateChecker.CheckForUpdate against an updates.json written into a fresh data folder and
 * served by the local server from TestPlace.StartStandIn, and against a port where nothing
 * listens. Product builds a document with a single pathpick entry under apps giving version, page
 * and notes.
 */
using System.IO;
using FileScanning;
using Xunit;

namespace PathPick.Tests
{
    public class UpdateTests
    {
        private static UpdateChecker.UpdateInfo CheckAgainst(string updatesJson)
        {
            string dir = TestPlace.NewDataDir();
            File.WriteAllText(Path.Combine(dir, "updates.json"), updatesJson);
            // The server is disposed as soon as the check returns, after the result has been read.
            using (TestPlace.StartStandIn(dir))
                return UpdateChecker.CheckForUpdate();
        }

        private static string Product(string version) =>
            "{\"apps\":{\"pathpick\":{\"version\":\"" + version + "\",\"page\":\"http://127.0.0.1/pathpick\",\"notes\":\"http://127.0.0.1/notes\"}}}";

        // The update check at start and from Settings.
        [Fact]
        public void NewerVersionIsOffered()
        {
            var info = CheckAgainst(Product("9.1.0"));
            // IsFresh marks data that came from the server; the running version reads as 1.0.0.
            Assert.True(info.IsFresh);
            Assert.True(info.IsUpdateAvailable);
            Assert.Equal("1.0.0", info.CurrentVersion);
            Assert.Equal("9.1.0", info.LatestVersion);
            Assert.Equal("http://127.0.0.1/pathpick", info.PageUrl);
            Assert.Equal("http://127.0.0.1/notes", info.NotesUrl);
        }

        [Fact]
        public void VersionsAreComparedPartByPart()
        {
            Assert.False(CheckAgainst(Product(UpdateChecker.GetVersionString())).IsUpdateAvailable);
            // "1.0" counts as equal to 1.0.0, so no update is offered, while "2" is newer on the
            // first part alone.
            var twoParts = CheckAgainst(Product("1.0"));
            Assert.True(twoParts.IsFresh);
            Assert.False(twoParts.IsUpdateAvailable);
            Assert.True(CheckAgainst(Product("2")).IsUpdateAvailable);
        }

        [Fact]
        public void MissingProductOrServerFallsBack()
        {
            // With no pathpick entry the result is not fresh and falls back to
            // UpdateChecker.ProductUrl, and a closed port gives the same fallback.
            var other = CheckAgainst("{\"apps\":{\"otherapp\":{\"version\":\"9.0.0\"}}}");
            Assert.False(other.IsFresh);
            Assert.True(other.IsFallback);
            Assert.Equal(UpdateChecker.ProductUrl, other.PageUrl);

            TestPlace.NewDataDir();
            TestPlace.PointAtNoServer();
            var none = UpdateChecker.CheckForUpdate();
            Assert.False(none.IsFresh);
            Assert.True(none.IsFallback);
        }
    }
}
