// Stand-in for DirectXTexNet (a native Windows wrapper, not served here). Values are DirectXTex's own.
namespace DirectXTexNet
{
    public enum DDS_FLAGS
    {
        NONE = 0,
    }
}
