/*
 * Adds lookups on Gameloop.Vdf tokens that find a child property by case-insensitive key and read
 * it only when it holds a plain value, giving the type's default otherwise.
 */
using System;
using System.Linq;
using Gameloop.Vdf.Linq;

namespace SOLROTIX.SteamClient.Helper
{
    internal static class VdfExtensions
    {
        public static T GetPropertyValue<T>(this VToken token, string key)
        {
	        var prop = token.GetProperty(key);
            if (prop?.Value.Type == VTokenType.Value)
            {
                return Gameloop.Vdf.Linq.Extensions.Value<T>(prop.Value);
            }
			return default(T);
        }

        public static VProperty GetProperty(this VToken token, string key)
        {
            // A property is unwrapped to its value, so callers may pass either a property or an
            // object.
            if (token is VProperty)
            {
                token = ((VProperty) token).Value;
            }
            return token.Children<VProperty>().FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
