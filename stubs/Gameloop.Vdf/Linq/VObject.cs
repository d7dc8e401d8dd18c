// Stand-in for Gameloop.Vdf (not served here).
using System.Collections.Generic;

namespace Gameloop.Vdf.Linq
{
    public class VObject : VToken
    {
        private readonly List<VProperty> _properties = new List<VProperty>();

        public override VTokenType Type => VTokenType.Object;

        public void Add(VProperty property)
        {
            _properties.Add(property);
        }

        public override IEnumerable<VToken> Children()
        {
            return _properties;
        }
    }
}
