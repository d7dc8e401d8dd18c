using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SOLROTIX.Client.Core
{
    /// <summary>
    /// Output layout is a 12-byte nonce, then ciphertext of the input's length, then a 16-byte tag
    /// (128 bits). A 10,000-byte file becomes 12 + 10,000 + 16 = 10,028 bytes.
    /// </summary>
    public class FileEncrypter
    {
        // Encrypt with: AES-256-GCM, randomly generated nonce 12 bytes
        public void EncryptFile(string filePath, string encryptedFilePath, string keyText)
        {
            using (FileStream inputFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (FileStream outputFileStream = new FileStream(encryptedFilePath, FileMode.Create, FileAccess.Write))
            {
                // The key is the raw UTF-8 bytes of keyText. AES accepts only 16, 24 or 32 bytes
                // (32 for AES-256), and other lengths are rejected when the cipher is initialised.
                var keyBytes = Encoding.UTF8.GetBytes(keyText);

                // Generate random nonce
                byte[] nonce = new byte[12];

                using (var rng = RandomNumberGenerator.Create())
                {
                    // A fresh nonce is drawn per file; GCM requires a nonce never to repeat under
                    // the same key.
                    rng.GetBytes(nonce);
                }

                outputFileStream.Write(nonce, 0, nonce.Length);

                // Initialize AES-GCM with nonce
                GcmBlockCipher gcm = new GcmBlockCipher(new AesEngine());
                KeyParameter keyParam = new KeyParameter(keyBytes);

                gcm.Init(true, new AeadParameters(keyParam, 128, nonce));

                // Encrypt file chunk by chunk and append a tag at the end
                byte[] buffer = new byte[4096]; // 4KB chunks
                byte[] encryptedBuffer = new byte[4096];

                int bytesRead;

                while ((bytesRead = inputFileStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    int length = gcm.ProcessBytes(buffer, 0, bytesRead, encryptedBuffer, 0);

                    outputFileStream.Write(encryptedBuffer, 0, length);
                }

                // Write the authentication tag in the output file to the end
                int finalBytes = gcm.DoFinal(buffer, 0);

                outputFileStream.Write(buffer, 0, finalBytes);
            }
        }

        // Decrypt a file with a key given as text
        public void DecryptFile(string encryptedFilePath, string filePath, string keyText)
        {
            // The plaintext is written to filePath only once the tag has been checked.
            using (FileStream inputFileStream = new FileStream(encryptedFilePath, FileMode.Open, FileAccess.Read))
            using (MemoryStream plaintextStream = new MemoryStream())
            {
                var keyBytes = Encoding.UTF8.GetBytes(keyText);

                // Read nonce from the file
                byte[] nonce = new byte[12];

                // Reads the nonce first, matching the layout EncryptFile writes.
                inputFileStream.Read(nonce, 0, nonce.Length);

                // Initialize AES-GCM with nonce
                GcmBlockCipher gcm = new GcmBlockCipher(new AesEngine());

                KeyParameter keyParam = new KeyParameter(keyBytes);

                gcm.Init(false, new AeadParameters(keyParam, 128, nonce));

                // Decrypt file chunk by chunk and check the tag at the end
                byte[] buffer = new byte[4096];
                byte[] decryptedBuffer = new byte[4096];

                int bytesRead;

                // In decrypt mode GCM holds back the trailing 16 bytes as the tag candidate, so
                // output lags input.
                while ((bytesRead = inputFileStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    int length = gcm.ProcessBytes(buffer, 0, bytesRead, decryptedBuffer, 0);

                    plaintextStream.Write(decryptedBuffer, 0, length);
                }

                // If it reaches here, the tag is valid
                int finalBytes = gcm.DoFinal(buffer, 0);

                plaintextStream.Write(buffer, 0, finalBytes);
                File.WriteAllBytes(filePath, plaintextStream.ToArray());
            }
        }
    }
}
