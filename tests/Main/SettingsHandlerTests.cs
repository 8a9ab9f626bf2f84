using System;
using System.IO;
using Main;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.Main
{
    /// <summary>
    /// The handlers keep their default.set under LocalApplicationData and look for an old one under
    /// ApplicationData, which Mono takes from XDG_DATA_HOME and XDG_CONFIG_HOME: these tests point
    /// both at a temp folder, so they run in the Storage collection, alone.
    /// </summary>
    [Collection("Storage")]
    public class SettingsHandlerTests
    {
        private static void WithHomeFolders(Action<TempFolder> test)
        {
            string savedData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string savedConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            using (var temp = new TempFolder())
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", temp.File("data"));
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", temp.File("config"));
                try { test(temp); }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedData);
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfig);
                }
            }
        }

        private static SettingsHandler Create(string variant) =>
            variant == "PDP" ? new PdpSettingsHandler() : (SettingsHandler)new Speci5SettingsHandler();

        [Theory]
        [InlineData("PDP")]
        [InlineData("Speci5")]
        public void SettingsHandler_WritesItsSettingsAndReadsThemBack(string variant)
        {
            WithHomeFolders(temp =>
            {
                string database = temp.File("a.ds5");
                File.WriteAllText(database, "");

                var handler = Create(variant);
                Assert.True(File.Exists(temp.File(Path.Combine("data", variant, "default.set"))));
                handler.ExtraSettings.DefControllerIpAddress = "127.0.0.2";
                handler.ExtraSettings.TcpTimeOut = 45;
                handler.ExtraSettings.TestMode = "Normal test";
                handler.ExtraSettings.RetainLss = false;
                handler.AddDatabase(database);
                handler.AddDatabase(temp.File("missing.ds5"));
                handler.SaveSettings();

                var back = Create(variant).ExtraSettings;
                Assert.Equal("127.0.0.2", back.DefControllerIpAddress);
                Assert.Equal(45, back.TcpTimeOut);
                Assert.Equal("Normal test", back.TestMode);
                Assert.False(back.RetainLss);
                Assert.Equal(new[] { database }, back.Databases);
                Assert.Equal(1, back.SettingsVersion);
            });
        }

        [Fact]
        public void SettingsHandler_TakesOverTheRoamingFileRepairsItAndFallsBackOnAnUnreadableOne()
        {
            WithHomeFolders(temp =>
            {
                string roaming = temp.File(Path.Combine("config", "PDP", "default.set"));
                Directory.CreateDirectory(Path.GetDirectoryName(roaming));
                File.WriteAllText(roaming,
                    "<PDP_Settings><SettingsVersion>1</SettingsVersion><ContAddr>127.0.0.3</ContAddr>" +
                    "<TcpTimeOut>5</TcpTimeOut><ResetTimeOut>0</ResetTimeOut><SpecialsFolder></SpecialsFolder></PDP_Settings>");

                var settings = new PdpSettingsHandler().ExtraSettings;
                Assert.False(File.Exists(roaming));
                Assert.True(File.Exists(temp.File(Path.Combine("data", "PDP", "default.set"))));
                Assert.Equal("127.0.0.3", settings.DefControllerIpAddress);
                Assert.Equal(30, settings.TcpTimeOut);
                Assert.Equal(150, settings.ResetTimeOut);
                Assert.False(string.IsNullOrEmpty(settings.SpecialsFolder));
                Assert.True(settings.RetainLss);

                File.WriteAllText(temp.File(Path.Combine("data", "PDP", "default.set")), "not xml");
                var defaults = new PdpSettingsHandler().ExtraSettings;
                Assert.Equal("Special test", defaults.TestMode);
                Assert.Empty(defaults.Databases);
                Assert.Equal("not xml", File.ReadAllText(temp.File(Path.Combine("data", "PDP", "default.set")))); // the unreadable file is left as it is
            });
        }
    }
}
