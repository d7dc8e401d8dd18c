/*
 * Wraps an RSA public key, parsed from PEM text with BouncyCastle, in an RSACryptoServiceProvider.
 * EncryptUtf8 then produces Base64 RSA-OAEP ciphertext of UTF-8 text, and Verify checks a SHA-256
 * signature over Base64-encoded data. Dispose releases the provider and sets the field to null, so
 * any later call fails.
 */
using Org.BouncyCastle.OpenSsl;
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Parameters;
using System.IO;
using Org.BouncyCastle.Math;

namespace SOLROTIX.Client.Core
{
    public class PacketEncrypter : IDisposable
    {
        private RSACryptoServiceProvider? _rsa;

        public PacketEncrypter(string pemPublicKey)
        {
            _rsa = new RSACryptoServiceProvider();

            var reader = new PemReader(new StringReader(pemPublicKey));
            // The cast assumes the PEM holds an RSA public key; any other object type throws
            // InvalidCastException.
            var rsaParams = (RsaKeyParameters)reader.ReadObject();
            // Exporting first supplies a parameter struct to fill. Only Modulus and Exponent are
            // set, which is all a public key needs.
            var csParams = _rsa.ExportParameters(false);
            // ToByteArrayUnsigned gives big-endian bytes without BigInteger's leading sign byte,
            // the form RSAParameters expects.
            csParams.Modulus = rsaParams.Modulus.ToByteArrayUnsigned();
            csParams.Exponent = rsaParams.Exponent.ToByteArrayUnsigned();

            _rsa.ImportParameters(csParams);
        }

        private static RSAParameters ToRSAParameters(RsaKeyParameters privKey)
        {
            var rp = new RSAParameters
            {
                Modulus = privKey.Modulus.ToByteArrayUnsigned()
            };

            return rp;
        }

        /// <summary>
        /// Left-pads the unsigned bytes with zeros to a fixed length, for example a 127-byte value
        /// to 128 bytes, and throws when the value is longer than that.
        /// </summary>
        private static byte[] ConvertRSAParametersField(BigInteger n, int size)
        {
            var bs = n.ToByteArrayUnsigned();

            if (bs.Length == size)
                return bs;

            if (bs.Length > size)
                throw new ArgumentException("Specified size too small", "size");

            var padded = new byte[size];
            Array.Copy(bs, 0, padded, size - bs.Length, bs.Length);
            return padded;
        }

        public string Decrypt(string encryptedBase64Data)
        {
            var encryptedByteArray = Convert.FromBase64String(encryptedBase64Data);
            var data = _rsa.Decrypt(encryptedByteArray, true);
            return Encoding.UTF8.GetString(data);
        }

        public string EncryptUtf8(string plainText)
        {
            var plainByteArray = Encoding.UTF8.GetBytes(plainText);
            var encryptedText = _rsa.Encrypt(plainByteArray, true);
            return Convert.ToBase64String(encryptedText);
        }

        public bool Verify(string dataBase64, string signatureBase64)
        {
            var dataByteArray = Convert.FromBase64String(dataBase64);
            var signatureByteArray = Convert.FromBase64String(signatureBase64);
            return _rsa.VerifyData(dataByteArray, "SHA256", signatureByteArray);
        }

        public void Dispose()
        {
            _rsa?.Dispose();
            _rsa = null;
        }
    }
}
