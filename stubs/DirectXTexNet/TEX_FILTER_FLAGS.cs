// Stand-in for DirectXTexNet (a native Windows wrapper, not served here). Values are DirectXTex's own.
namespace DirectXTexNet
{
    public enum TEX_FILTER_FLAGS
    {
        DEFAULT = 0,
    }
}
