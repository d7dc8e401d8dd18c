// Stand-in for Gameloop.Vdf (not served here): reads Valve's text KeyValues into VProperty trees.
using System;
using System.Collections.Generic;
using System.Text;
using Gameloop.Vdf.Linq;

namespace Gameloop.Vdf
{
    public static class VdfConvert
    {
        /// <summary>
        /// Reads the first root key and its value or block. Keys and values may be quoted (with
        /// \n, \t, \\ and \" escapes) or bare; // starts a comment to the end of the line, and a
        /// [$CONDITION] after a value is skipped.
        /// </summary>
        public static VProperty Deserialize(string text)
        {
            var reader = new Reader(text ?? throw new ArgumentNullException(nameof(text)));
            var root = reader.ReadProperty();
            if (root == null)
            {
                throw new FormatException("VDF text holds no key");
            }
            return root;
        }

        private class Reader
        {
            private readonly string _text;
            private int _pos;

            public Reader(string text)
            {
                _text = text;
            }

            public VProperty ReadProperty()
            {
                var key = ReadToken(out var quoted);
                if (key == null)
                {
                    return null;
                }
                if (!quoted && (key == "{" || key == "}"))
                {
                    throw Error("key expected, found '" + key + "'");
                }

                var value = ReadToken(out quoted);
                if (value == null)
                {
                    throw Error("value expected after key \"" + key + "\"");
                }

                VToken token;
                if (!quoted && value == "{")
                {
                    token = ReadObject();
                }
                else if (!quoted && value == "}")
                {
                    throw Error("value expected after key \"" + key + "\"");
                }
                else
                {
                    token = new VValue(value);
                }

                SkipCondition();
                return new VProperty(key, token);
            }

            private VObject ReadObject()
            {
                var obj = new VObject();
                while (true)
                {
                    var start = _pos;
                    var token = ReadToken(out var quoted);
                    if (token == null)
                    {
                        throw Error("'}' expected before the end");
                    }
                    if (!quoted && token == "}")
                    {
                        return obj;
                    }
                    _pos = start;
                    obj.Add(ReadProperty());
                }
            }

            private void SkipCondition()
            {
                var start = _pos;
                SkipSpaceAndComments();
                if (_pos < _text.Length && _text[_pos] == '[')
                {
                    var end = _text.IndexOf(']', _pos);
                    if (end < 0)
                    {
                        throw Error("']' expected");
                    }
                    _pos = end + 1;
                }
                else
                {
                    _pos = start;
                }
            }

            private void SkipSpaceAndComments()
            {
                while (_pos < _text.Length)
                {
                    if (char.IsWhiteSpace(_text[_pos]))
                    {
                        _pos++;
                    }
                    else if (_text[_pos] == '/' && _pos + 1 < _text.Length && _text[_pos + 1] == '/')
                    {
                        var end = _text.IndexOf('\n', _pos);
                        _pos = end < 0 ? _text.Length : end + 1;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            private string ReadToken(out bool quoted)
            {
                quoted = false;
                SkipSpaceAndComments();
                if (_pos >= _text.Length)
                {
                    return null;
                }

                var c = _text[_pos];
                if (c == '{' || c == '}')
                {
                    _pos++;
                    return c.ToString();
                }

                var sb = new StringBuilder();
                if (c == '"')
                {
                    quoted = true;
                    _pos++;
                    while (true)
                    {
                        if (_pos >= _text.Length)
                        {
                            throw Error("closing quote expected");
                        }
                        c = _text[_pos++];
                        if (c == '"')
                        {
                            return sb.ToString();
                        }
                        if (c == '\\' && _pos < _text.Length)
                        {
                            var e = _text[_pos++];
                            sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e);
                        }
                        else
                        {
                            sb.Append(c);
                        }
                    }
                }

                while (_pos < _text.Length && !char.IsWhiteSpace(_text[_pos]) && _text[_pos] != '{' && _text[_pos] != '}' && _text[_pos] != '"')
                {
                    sb.Append(_text[_pos++]);
                }
                return sb.ToString();
            }

            private FormatException Error(string message)
            {
                var line = 1;
                for (var i = 0; i < _pos && i < _text.Length; i++)
                {
                    if (_text[i] == '\n')
                    {
                        line++;
                    }
                }
                return new FormatException($"VDF line {line}: {message}");
            }
        }
    }
}
