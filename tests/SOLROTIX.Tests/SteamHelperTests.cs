/*
 * Builds a throwaway Steam folder in the temp directory with a second library holding an app
 * manifest. The first test checks that SteamHelper finds the app's folder and installed DLC ids
 * through libraryfolders.vdf, in both a flat layout and a nested one with path entries. The second
 * test checks which user the login users file picks as most recent.
 */
using System;
using System.IO;
using System.Linq;
using SOLROTIX.Client.Core;
using SOLROTIX.SteamClient.Helper;
using Xunit;

namespace SOLROTIX.Tests
{
    public class SteamHelperTests
    {
        private static string WriteSteam(string libraryFoldersVdf, out string secondLibrary)
        {
            var steam = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "steam-" + Guid.NewGuid())).FullName;
            secondLibrary = Directory.CreateDirectory(Path.Combine(steam, "second")).FullName;
            Directory.CreateDirectory(Path.Combine(steam, "steamapps"));
            Directory.CreateDirectory(Path.Combine(secondLibrary, "steamapps"));
            // LIB2 is replaced with the real library path, with each backslash doubled since the
            // vdf text escapes them.
            File.WriteAllText(Path.Combine(steam, "steamapps", "libraryfolders.vdf"), libraryFoldersVdf.Replace("LIB2", secondLibrary.Replace("\\", "\\\\")));
            // installdir holds escaped quotes, and only one depot has a nonempty dlcappid, so the
            // expected DLC list is just 364940.
            File.WriteAllText(Path.Combine(secondLibrary, "steamapps", "appmanifest_244210.acf"), @"// written by Steam
""AppState""
{
	""appid""		""244210""
	""installdir""		""assetto \""corsa\""""
	""InstalledDepots""
	{
		""244211"" { ""manifest"" ""1"" }
		""1000"" { ""manifest"" ""2"" ""dlcappid"" ""364940"" }
		""1001"" { ""manifest"" ""3"" ""dlcappid"" """" }
	}
}");
            return steam;
        }

        [Theory]
        [InlineData("\"LibraryFolders\"\n{\n\t\"TimeNextStatsReport\"\t\"1\"\n\t\"1\"\t\t\"LIB2\"\n}")]
        [InlineData("\"libraryfolders\"\n{\n\t\"1\"\n\t{\n\t\t\"path\"\t\t\"LIB2\"\n\t\t\"apps\" { \"244210\" \"1\" }\n\t}\n}")]
        public void GetAppInfo_finds_the_game_in_a_second_library_with_its_dlcs(string libraryFoldersVdf)
        {
            var steam = WriteSteam(libraryFoldersVdf, out var secondLibrary);

            var info = new SteamHelper(new TestLogger()).GetAppInfo(244210, steam);

            Assert.Equal(Path.Combine(secondLibrary, "steamapps", "common", "assetto \"corsa\""), info.FolderPath);
            Assert.Equal(new[] { 364940 }, info.InstalledDlcAppIds);
            // An app id with no manifest in any library gives null.
            Assert.Null(new SteamHelper(new TestLogger()).GetAppInfo(805550, steam));
        }

        [Theory]
        [InlineData("\"A\" { \"Timestamp\" \"100\" } \"B\" { \"MostRecent\" \"1\" \"Timestamp\" \"50\" } \"C\" { \"Timestamp\" \"300\" }", "B")]
        [InlineData("\"A\" { \"Timestamp\" \"100\" } \"B\" { \"Timestamp\" \"x\" } \"C\" { \"Timestamp\" \"300\" }", "C")]
        [InlineData("\"A\" { } \"B\" { }", "A")]
        [InlineData("", null)]
        public void GetMostRecentSteamId_prefers_the_flag_then_the_newest_timestamp_then_the_first(string users, string expected)
        {
            // In the cases, a MostRecent flag wins even with the smallest timestamp. A timestamp
            // that is not a number is passed over, so C at 300 beats A at 100. With no timestamps
            // the first user is returned, and with no users the result is null.
            var file = SteamLoginUsersFile.FromContent("\"users\"\n{\n" + users + "\n}");

            Assert.Equal(expected, file.GetMostRecentSteamId());
        }
    }
}
