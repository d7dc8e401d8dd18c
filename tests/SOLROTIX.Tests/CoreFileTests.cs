/*
 * Checks that IniFile puts a missing key at the end of its own section wherever that section sits,
 * and that FileEncrypter gives a file back intact but refuses a modified one without leaving any
 * output.
 */
using System;
using System.IO;
using SOLROTIX.Client.Core;
using Xunit;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// The INI editor that the launch and the app enabling write through, and the file cipher.
    /// </summary>
    public class CoreFileTests
    {
        [Theory]
        [InlineData("[LOG]\n[VIDEO]\nFPS=60", "[LOG]\nSUPPRESS=0\n[VIDEO]\nFPS=60")]
        [InlineData("[VIDEO]\nFPS=60\n[LOG]\nLEVEL=2", "[VIDEO]\nFPS=60\n[LOG]\nLEVEL=2\nSUPPRESS=0")]
        public void Ini_missing_key_goes_at_the_end_of_its_own_section(string before, string after)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, before);
            var ini = new IniFile(path);
            ini.ReadIfExists();

            ini.SetValue("LOG", "SUPPRESS", "0").SaveIfChanged();

            // The lines are rejoined with \n so the result does not depend on the line endings
            // that SaveIfChanged writes.
            Assert.Equal(after, string.Join("\n", File.ReadAllLines(path)));
        }

        [Fact]
        public void Decrypting_gives_the_file_back_and_a_tampered_file_writes_no_plaintext()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cipher-" + Guid.NewGuid())).FullName;
            var plain = Path.Combine(folder, "plain.txt");
            var sealedFile = Path.Combine(folder, "sealed.bin");
            var key = new string('k', 32);
            File.WriteAllText(plain, new string('x', 10000));
            new FileEncrypter().EncryptFile(plain, sealedFile, key);

            new FileEncrypter().DecryptFile(sealedFile, Path.Combine(folder, "opened.txt"), key);
            Assert.Equal(File.ReadAllText(plain), File.ReadAllText(Path.Combine(folder, "opened.txt")));

            var bytes = File.ReadAllBytes(sealedFile);
            // Flipping one bit of byte 5000 in the sealed file must make DecryptFile throw and
            // leave no tampered.txt behind.
            bytes[5000] ^= 1;
            File.WriteAllBytes(sealedFile, bytes);
            Assert.ThrowsAny<Exception>(() => new FileEncrypter().DecryptFile(sealedFile, Path.Combine(folder, "tampered.txt"), key));
            Assert.False(File.Exists(Path.Combine(folder, "tampered.txt")));
        }
    }
}
