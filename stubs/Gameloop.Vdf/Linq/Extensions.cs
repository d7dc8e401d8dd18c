// Stand-in for Gameloop.Vdf (not served here).
using System;
using System.Globalization;

namespace Gameloop.Vdf.Linq
{
    public static class Extensions
    {
        /// <summary>
        /// Converts a value token to T with the invariant culture; any other token, or null, gives
        /// default(T).
        /// </summary>
        public static T Value<T>(this VToken token)
        {
            if (!(token is VValue value) || value.Value == null)
            {
                return default(T);
            }
            if (value.Value is T same)
            {
                return same;
            }
            return (T)Convert.ChangeType(value.Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
