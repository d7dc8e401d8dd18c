using System.IO;
using System.Text;

namespace SOLROTIX.Client.Core
{
    public static class FileContentReader
    {
        public static string ReadAllTextAnyEncoding(string path)
        {
            using (var stream = File.OpenRead(path)) // Equivalent of using FileStream with FileMode.Open and FileAccess.Read
            {
                return ReadAllTextAnyEncoding(stream);
            }
        }

        /// <summary>
        /// Disposing the reader at the end also closes the passed stream when it was seekable and
        /// therefore not replaced.
        /// </summary>
        public static string ReadAllTextAnyEncoding(Stream stream)
        {
            // If the stream doesn't support seeking, clone it into a MemoryStream.
            if (!stream.CanSeek)
            {
                // Non-seekable input is buffered fully in memory so Position can be reset after
                // sniffing.
                var ms = new MemoryStream();
                stream.CopyTo(ms);
                ms.Position = 0;
                stream = ms;
            }

            // Read the first few bytes into memory for BOM and pattern detection.
            byte[] buffer = new byte[16]; // Adjust buffer size if needed.
            // Short files may fill fewer than 16 bytes; the BOM checks guard on bytesRead.
            int bytesRead = stream.Read(buffer, 0, buffer.Length);
            int bomLength = 0;
            // BOMs are tested before the zero-byte heuristic. Without a BOM, bytes 41 00 ("A" in
            // UTF-16LE) select Unicode and 00 41 select BigEndianUnicode, and bomLength stays 0 so
            // nothing is skipped.
            Encoding encoding;

            // Check for UTF-8 BOM: 0xEF, 0xBB, 0xBF
            if (bytesRead >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
            {
                bomLength = 3;
                encoding = Encoding.UTF8;
            }
            // Check for UTF-16 LE BOM: 0xFF, 0xFE
            else if (bytesRead >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
            {
                bomLength = 2;
                encoding = Encoding.Unicode; // Unicode == UTF-16LE
            }
            // Check for UTF-16 BE BOM: 0xFE, 0xFF
            else if (bytesRead >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
            {
                bomLength = 2;
                encoding = Encoding.BigEndianUnicode; // UTF-16BE
            }
            // Attempt to detect UTF-16 without a BOM using heuristics.
            else if (bytesRead >= 2 && buffer[0] != 0 && buffer[1] == 0)
            {
                // Likely UTF-16LE since first character is nonzero then zero.
                encoding = Encoding.Unicode;
            }
            else if (buffer[0] == 0 && buffer[1] != 0)
            {
                // Likely UTF-16BE since first character is zero then nonzero.
                encoding = Encoding.BigEndianUnicode;
            }
            else
            {
                // Default to UTF-8.
                encoding = Encoding.UTF8;
            }

            // Reset the stream to the beginning (skipping BOM if found).
            stream.Position = bomLength;

            // Wrap the stream in a StreamReader using the detected encoding.
            using (var reader = new StreamReader(stream, encoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
