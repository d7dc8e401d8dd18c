// Stand-in for Gameloop.Vdf (not served here).
namespace Gameloop.Vdf.Linq
{
    public enum VTokenType
    {
        Property,
        Object,
        Value,
    }
}
