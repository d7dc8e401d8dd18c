// Stand-in for DirectXTexNet (a native Windows wrapper, not served here). Values are DXGI's own.
namespace DirectXTexNet
{
    /// <summary>
    /// Only a subset of the library's DXGI formats is listed here, so any other value prints as a
    /// bare number.
    /// </summary>
    public enum DXGI_FORMAT
    {
        UNKNOWN = 0,
        R8G8_UNORM = 49,
        R8G8B8A8_UNORM = 28,
        R8_UNORM = 61,
        BC1_TYPELESS = 70,
        BC1_UNORM = 71,
        BC1_UNORM_SRGB = 72,
        BC2_TYPELESS = 73,
        BC2_UNORM = 74,
        BC2_UNORM_SRGB = 75,
        BC3_TYPELESS = 76,
        BC3_UNORM = 77,
        BC3_UNORM_SRGB = 78,
        BC4_TYPELESS = 79,
        BC4_UNORM = 80,
        BC4_SNORM = 81,
        BC5_TYPELESS = 82,
        BC5_UNORM = 83,
        BC5_SNORM = 84,
        B8G8R8A8_UNORM = 87,
        BC6H_TYPELESS = 94,
        BC6H_UF16 = 95,
        BC6H_SF16 = 96,
        BC7_TYPELESS = 97,
        BC7_UNORM = 98,
        BC7_UNORM_SRGB = 99,
    }
}
