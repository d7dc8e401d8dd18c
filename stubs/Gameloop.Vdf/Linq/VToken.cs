// Stand-in for Gameloop.Vdf (not served here).
using System.Collections.Generic;
using System.Linq;

namespace Gameloop.Vdf.Linq
{
    public abstract class VToken
    {
        public abstract VTokenType Type { get; }

        /// <summary>
        /// The direct children: an object's properties, a property's value, none for a value.
        /// </summary>
        public virtual IEnumerable<VToken> Children()
        {
            return Enumerable.Empty<VToken>();
        }

        public IEnumerable<T> Children<T>() where T : VToken
        {
            return Children().OfType<T>();
        }
    }
}
