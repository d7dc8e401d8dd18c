// Stand-in for Gameloop.Vdf (not served here).
namespace Gameloop.Vdf.Linq
{
    public class VValue : VToken
    {
        public VValue(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public override VTokenType Type => VTokenType.Value;
    }
}
