/*
 * Holds fixed values shared across the client: the web address, a URI scheme, a per-user data
 * folder path and a PEM-encoded public key. WebUrl is also the second endpoint probed by
 * InternetConnectionChecker.
 */
using System;
using System.IO;

namespace SOLROTIX.Client.Core
{
    public static class Constants
    {
        public const string WebUrl = "https://paddock.galrovel.example";
        public const string UriScheme = "galrovel";
        /// <summary>
        /// Resolved once, when the class is first used, from the user's Personal (Documents)
        /// folder, so the path does not follow later changes to that setting.
        /// </summary>
        public static readonly string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GalroVel", "Launcher");
        public const string SolrotixApiPublicKey = "-----BEGIN PUBLIC KEY-----\r\nMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAux3BK3cTAhxgDIKR2Xol\r\nGxsNxJa3u/DAp/WGYFb0d3URW7LdjXXL6KbCv/l9xqxLSTtF1Szsj6LQsXtsjaTv\r\n9C7Gg4WmwK4HDaEHMgOX7STvXb9CmvOOhRP1WJEJm1eYFHMMimhdHQqc4WEaORtT\r\nQpiftshJq7HM+hDE73LVXfPjSzL/lBF/clToAgXmNgFnuynTcplZwqRVvQS0p8jO\r\nCm623ghHotpw5SE2ZbtvmqdtsLfnzhYG0HklL8x4MLkyixnnjb+uQ5Hyd2omSss7\r\nFI4gMD5AjRwWY9fDCuRaeYWYvWQfgm9D+wbd5fMj2dYi0SGHYAuhCaVgeh1aLLRH\r\n+QIDAQAB\r\n-----END PUBLIC KEY-----\r\n";
    }
}
