/*
 * Waits for a given ASCII text to appear in a file that another process may still be writing. The
 * constructor opens the file with read, write and delete sharing so the writer is not blocked.
 * Each Check call resumes reading where the previous call stopped and keeps the last characters
 * read in a rolling window, so a match split across two calls is still found. Dispose closes the
 * reader and then the stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace SOLROTIX.Client.Core
{
    public class FileContentWatcher : IDisposable
    {
        private FileStream _fileStream;
        private StreamReader _reader;
        private string _text;
        private List<int> _rollingBuffer;

        public FileContentWatcher(string path, string text)
        {
            _fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 128);
            _reader = new StreamReader(_fileStream);
            _text = text;
            _rollingBuffer = new List<int>();
        }

        /// <summary>
        /// Returns true as soon as the window equals the text, or false once timeout milliseconds
        /// pass with no match, sleeping 5 ms between polls. For example, with text "OK" it matches
        /// when the last two characters read are 'O' and 'K'.
        /// </summary>
        public bool Check(int timeout)
        {
            var sw = new Stopwatch();
            sw.Start();
            int[] textArr = Encoding.ASCII.GetBytes(_text).Select(x => (int)x).ToArray();
            while (true)
            {
                while (!_reader.EndOfStream)
                {
                    // The timeout is only checked after the reader reaches the end of the stream,
                    // so a long backlog is read in full first.
                    _rollingBuffer.Add(_reader.Read());
                    while (_rollingBuffer.Count > textArr.Length)
                    {
                        _rollingBuffer.RemoveAt(0);
                    }
                    if (_rollingBuffer.Count == textArr.Length)
                    {
                        if (_rollingBuffer.SequenceEqual(textArr))
                        {
                            return true;
                        }
                    }
                }
                if (sw.ElapsedMilliseconds >= timeout)
                {
                    return false;
                }
                System.Threading.Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
            _fileStream.Dispose();
        }
    }
}
