/*
 * Reads values from one string of key=value pairs separated by '|', for example "a=1|b=x". Every
 * lookup scans the whole string again, and GetIntOrDefault and GetStrList are built on
 * GetStrOrDefault.
 */
using System;
using System.Collections.Generic;

namespace SOLROTIX.Client.Core
{
    public class ParamParser
    {
        string _params;

        public ParamParser(string paramsStr)
        {
            this._params = paramsStr;
        }

        public int? GetIntOrDefault(string key, int? defaultValue = null)
        {
            var str = GetStrOrDefault(key);
            if (str == null)
            {
                return defaultValue;
            }
            if (int.TryParse(str, out var number))
            {
                return number;
            }
            return defaultValue;
        }

        public string GetStrOrDefault(string key, string? defaultValue = null)
        {
            if (string.IsNullOrEmpty(this._params))
            {
                return defaultValue;
            }
            foreach (var kvPair in this._params.Split('|'))
            {
                // Splitting only at the first '=' keeps any later '=' in the value, so "k=a=b"
                // gives "a=b". Keys match case-sensitively, and the first occurrence wins.
                var kvPairArray = kvPair.Split(new[] { '=' }, 2);
                if (kvPairArray.Length == 2 && kvPairArray[0] == key)
                {
                    return kvPairArray[1];
                }
            }
            return defaultValue;
        }

        public List<string> GetStrList(string key)
        {
            var result = new List<string>();
            string? currentValue;
            var index = 1;
            // Reads key1, key2 and so on until a numbered key is missing or empty, and never past
            // key19 because index < 20 is tested after each lookup. For example, "f1=a|f2=b|f4=c"
            // returns [a, b].
            while ((currentValue = GetStrOrDefault($"{key}{index}", null)) != null && index < 20)
            {
                // We dont want to add an empty param to the list, so break
                if (string.IsNullOrEmpty(currentValue))
                {
                    break;
                }
                result.Add(currentValue);
                index += 1;
            }
            return result;
        }
    }
}
