/*
 * Checks start-up steps: a language code normalized by Lang.Normalize, saved with ConfigStore,
 * read back and applied through Lang.Initialize. It also covers the fallback to Lang.Auto, the
 * defaults when config.json cannot be parsed, and a zero result from SelfTest.Run.
 */
using System.IO;
using FileScanning;
using PathPick.Localization;
using Xunit;

namespace PathPick.Tests
{
    public class StartupTests
    {
        // App.OnStartup with --lang:de — normalized, saved, read back, and Lang answers in it.
        [Fact]
        public void LanguageFromStartIsSavedAndUsed()
        {
            TestPlace.NewDataDir();
            var config = ConfigStore.LoadConfig();
            // A new data folder has no config file, so Language starts as Lang.Auto.
            Assert.Equal(Lang.Auto, config.Language);

            config.Language = Lang.Normalize("de");
            ConfigStore.SaveConfig(config);
            var again = ConfigStore.LoadConfig();
            Lang.Initialize(again.Language);

            Assert.Equal(Lang.German, again.Language);
            Assert.Equal("Abbrechen", Lang.Get("Common_Cancel"));
            // Lang is shared by the whole process, so English is restored for later tests.
            Lang.Initialize(Lang.English);
        }

        [Fact]
        public void LanguageNormalizeFallsBackToAuto()
        {
            // Surrounding spaces are trimmed and a regional Chinese tag maps to Lang.Chinese,
            // while an unsupported tag or null gives Auto.
            Assert.Equal(Lang.Chinese, Lang.Normalize(" zh-TW "));
            Assert.Equal(Lang.Auto, Lang.Normalize("ru-RU"));
            Assert.Equal(Lang.Auto, Lang.Normalize(null));
        }

        [Fact]
        public void UnreadableSettingsGiveTheDefaults()
        {
            string dir = TestPlace.NewDataDir();
            // Invalid JSON makes LoadConfig return the defaults rather than throw.
            File.WriteAllText(Path.Combine(dir, "config.json"), "{ not json");
            var config = ConfigStore.LoadConfig();
            Assert.True(config.OutFullPath);
            Assert.Equal("\t", config.Separator);
            Assert.True(config.IncludeSubdirectories);
        }

        // --demo runs SelfTest.Run; 0 means every check passed.
        [Fact]
        public void SelfTestPasses()
        {
            TestPlace.NewDataDir();
            Assert.Equal(0, SelfTest.Run(new[] { "--demo", "--verbose" }));
        }
    }
}
