// Stand-in for DirectXTexNet (a native Windows wrapper, not served here). Values are DirectXTex's own.
namespace DirectXTexNet
{
    public enum TEX_COMPRESS_FLAGS
    {
        DEFAULT = 0,
        PARALLEL = 0x10000000,
    }
}
