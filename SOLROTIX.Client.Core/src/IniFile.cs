/*
 * Reads and edits INI-style key=value files in memory while leaving all other lines as they are.
 * ReadIfExists loads the lines, or starts an empty list, and must run before GetValue or SetValue
 * because _lines is null until then. Both methods scan the list while tracking the current
 * [section]. SetValue edits or inserts lines and marks the object as changed, and SaveIfChanged
 * writes the file back only after a change. Header names are upper-cased when parsed and then
 * compared exactly with targetSection, while keys are compared case-insensitively.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace SOLROTIX.Client.Core
{
    public class IniFile
    {
        private readonly string _path;
        private System.Collections.Generic.List<string> _lines;
        private bool _hasChanges;

        public IniFile(string path)
        {
            _path = path;
        }

        public bool Exists()
        {
            return System.IO.File.Exists(_path);
        }

        /// <summary>
        /// Rewrites the whole file from the held lines and returns whether a write happened.
        /// </summary>
        public bool SaveIfChanged()
        {
            if (_hasChanges)
            {
                System.IO.File.WriteAllLines(_path, _lines);
                _hasChanges = false;
                return true;
            }

            return false;
        }

        public bool ReadIfExists()
        {
            if (Exists())
            {
                _lines = System.IO.File.ReadAllLines(_path).ToList();
                return true;
            }
            else
            {
                _lines = new System.Collections.Generic.List<string>();
                return false;
            }
        }

        public string GetValue(string targetSection, string targetKey)
        {
            // Because (.+) is greedy, the key runs up to the last '=' on the line and can keep
            // trailing spaces, which is why it is trimmed below. For example, "a = b=c" gives key
            // "a = b" and value "c".
            var keyValueLineRegex = new Regex(@"^((.+)\s*=\s*)(.*)$");
            string currentSection = null;

            for (int i = 0; i < _lines.Count; i++)
            {
                string line = _lines[i];
                var s = GetLineSection(line);
                if (s != null)
                {
                    currentSection = s;
                }
                else if (currentSection == targetSection)
                {
                    Match match;
                    if ((match = keyValueLineRegex.Match(line)).Success)
                    {
                        string targetKeyFromLine = match.Groups[2].Value;
                        string valueFromLine = match.Groups[3].Value.Trim();
                        // Everything from the first ';' in the value is treated as an inline
                        // comment and dropped, so "x = 5 ; note" gives "5".
                        int commentIndex = valueFromLine.IndexOf(';');
                        if (commentIndex >= 0)
                        {
                            valueFromLine = valueFromLine.Substring(0, commentIndex).Trim();
                        }

                        if (targetKeyFromLine.Trim().ToLower() == targetKey.ToLower())
                        {
                            return valueFromLine;
                        }
                    }
                }
            }
            // Null means the section or key was not found, which is distinct from an empty value.
            return null;
        }

        public IniFile SetValue(string targetSection, string targetKey, string newValue)
        {
            var keyValueLineRegex = new Regex(@"^((.+)\s*=\s*)(.*)$");
            string currentSection = null;

            for (int i = 0; i < _lines.Count; i++)
            {
                string line = _lines[i];
                var s = GetLineSection(line);
                if (s != null)
                {
                    // Reaching a new header while still inside the target section means the key
                    // was not in that section.
                    if (currentSection == targetSection)
                    {
                        // The missing key goes last in its section, just before the next header.
                        _lines.Insert(i, $"{targetKey}={newValue}");
                        _hasChanges = true;
                        return this;
                    }
                    else
                    {
                        currentSection = s;
                    }
                }
                else if (currentSection == targetSection)
                {
                    Match match;
                    if ((match = keyValueLineRegex.Match(line)).Success)
                    {
                        string targetKeyFromLine = match.Groups[2].Value;
                        string valueFromLine = match.Groups[3].Value.Trim();
                        string beforeEquals = match.Groups[1].Value;
                        string afterEquals = match.Groups[4].Value;

                        if (targetKeyFromLine.Trim().ToLower() == targetKey.ToLower())
                        {
                            // An equal value returns without marking a change, so SaveIfChanged
                            // will not rewrite the file.
                            if (valueFromLine != newValue)
                            {
                                // Keeps the original key text and the spacing around '=' and
                                // replaces everything after them with newValue.
                                _lines[i] = beforeEquals + newValue + afterEquals;
                                _hasChanges = true;
                                return this;
                            }
                            else
                            {
                                // unchanged
                                return this;
                            }
                        }
                    }
                }
            }

            // A section that runs to the end of the file gets the key there, without a second
            // header.
            if (currentSection != targetSection)
            {
                // A section that was never seen is appended as a new header, written as given,
                // followed by the key.
                _lines.Add("[" + targetSection + "]");
            }
            _lines.Add($"{targetKey}={newValue}");
            _hasChanges = true;
            return this;
        }

        private string GetLineSection(string line)
        {
            // A header is any line that starts with '[' and ends with ']', with no trimming, so an
            // indented header or one followed by a comment is read as an ordinary line.
            return line.StartsWith("[") && line.EndsWith("]") ? line.Substring(1, line.Length - 2).ToUpper() : null;
        }
    }
}
