// Stand-in for DirectXTexNet (a native Windows wrapper, not served here).
namespace DirectXTexNet
{
    public class TexMetadata
    {
        public int Width;
        public int Height;
        public int MipLevels;
        public DXGI_FORMAT Format;
    }
}
