// Stand-in for Gameloop.Vdf (not served here).
using System.Collections.Generic;

namespace Gameloop.Vdf.Linq
{
    public class VProperty : VToken
    {
        public VProperty(string key, VToken value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public VToken Value { get; }

        public override VTokenType Type => VTokenType.Property;

        public override IEnumerable<VToken> Children()
        {
            yield return Value;
        }
    }
}
