// Stand-in for DirectXTexNet (a native Windows wrapper, not served here): block formats are decoded
// and encoded by BCnEncoder.Net, resizing is done by SixLabors.ImageSharp.
using System;
using System.IO;
using System.Runtime.InteropServices;
using BCnEncoder.Decoder;
using BCnEncoder.Encoder;
using BCnEncoder.Shared;
using BCnEncoder.Shared.ImageFiles;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace DirectXTexNet
{
    /// <summary>
    /// One image: either a DDS file as read or encoded (block-compressed or not), or plain RGBA
    /// pixels of the top level with the number of mip levels it is to carry when saved.
    /// </summary>
    public class ScratchImage : IDisposable
    {
        private DdsFile _dds;
        private byte[] _rgba;
        private TexMetadata _metadata;

        private ScratchImage()
        {
        }

        public bool IsDisposed { get; private set; }

        internal static ScratchImage FromDds(DdsFile dds)
        {
            // sRGB files come back here without their _SRGB variant, and formats outside the
            // switch come back as UNKNOWN, where DirectXTex reports the file's own DXGI format.
            var format = ToDxgi(new BcDecoder().GetFormat(dds));
            var image = new ScratchImage
            {
                _dds = dds,
                _metadata = new TexMetadata
                {
                    Width = (int)dds.header.dwWidth,
                    Height = (int)dds.header.dwHeight,
                    MipLevels = Math.Max(1, (int)dds.header.dwMipMapCount),
                    Format = format,
                },
            };
            if (!IsCompressed(format))
            {
                // Plain formats are held as RGBA pixels at once, so resizing needs no decompress
                // step; the metadata keeps the file's own format, as DirectXTex reports it.
                image._rgba = Decode(dds);
                // Saving such an image re-encodes these pixels as RGBA, so a BGRA or
                // single-channel file does not keep its format as it would with DirectXTex.
                image._dds = null;
            }
            return image;
        }

        private static ScratchImage FromPixels(byte[] rgba, int width, int height, int mipLevels)
        {
            return new ScratchImage
            {
                _rgba = rgba,
                _metadata = new TexMetadata { Width = width, Height = height, MipLevels = mipLevels, Format = DXGI_FORMAT.R8G8B8A8_UNORM },
            };
        }

        public TexMetadata GetMetadata()
        {
            CheckNotDisposed();
            return new TexMetadata { Width = _metadata.Width, Height = _metadata.Height, MipLevels = _metadata.MipLevels, Format = _metadata.Format };
        }

        /// <summary>
        /// Decodes the top level of a block-compressed image to RGBA; the format argument is
        /// taken as RGBA whatever it names.
        /// </summary>
        public ScratchImage Decompress(DXGI_FORMAT format)
        {
            CheckNotDisposed();
            if (_dds == null || !IsCompressed(_metadata.Format))
            {
                throw new InvalidOperationException("Image is not block-compressed");
            }
            return FromPixels(Decode(_dds), _metadata.Width, _metadata.Height, 1);
        }

        /// <summary>
        /// The item and filter arguments are ignored: ImageSharp's default resampler does the work,
        /// and the result always carries one mip level.
        /// </summary>
        public ScratchImage Resize(int item, int width, int height, TEX_FILTER_FLAGS filter)
        {
            var pixels = RequirePixels();
            using (var image = SixLabors.ImageSharp.Image.LoadPixelData<Rgba32>(pixels, _metadata.Width, _metadata.Height))
            {
                image.Mutate(x => x.Resize(width, height));
                var resized = new byte[width * height * 4];
                image.CopyPixelDataTo(resized);
                return FromPixels(resized, width, height, 1);
            }
        }

        /// <summary>
        /// Levels 0 asks for the full chain down to 1x1; the levels are built when the image is
        /// compressed or saved.
        /// </summary>
        public ScratchImage GenerateMipMaps(TEX_FILTER_FLAGS filter, int levels)
        {
            // The filter argument is ignored in this stub.
            var pixels = RequirePixels();
            var full = 1 + (int)Math.Floor(Math.Log(Math.Max(_metadata.Width, _metadata.Height), 2));
            return FromPixels(pixels, _metadata.Width, _metadata.Height, levels <= 0 ? full : Math.Min(levels, full));
        }

        /// <summary>
        /// Flags and threshold are ignored. BC6H and the SNORM formats throw NotSupportedException,
        /// though DirectXTex compresses them. sRGB targets are encoded as plain BCn while the
        /// metadata names the requested format.
        /// </summary>
        public ScratchImage Compress(DXGI_FORMAT format, TEX_COMPRESS_FLAGS flags, float threshold)
        {
            var pixels = RequirePixels();
            var dds = Encode(pixels, ToCompressionFormat(format));
            var image = new ScratchImage { _dds = dds, _metadata = GetMetadata() };
            image._metadata.Format = format;
            return image;
        }

        /// <summary>
        /// The flags argument is ignored in this stub.
        /// </summary>
        public void SaveToDDSFile(DDS_FLAGS flags, string path)
        {
            CheckNotDisposed();
            var dds = _dds ?? Encode(_rgba, CompressionFormat.Rgba);
            using (var stream = File.Create(path))
            {
                dds.Write(stream);
            }
        }

        /// <summary>
        /// This only drops the managed references and has no native memory to release, unlike
        /// DirectXTexNet.
        /// </summary>
        public void Dispose()
        {
            _dds = null;
            _rgba = null;
            IsDisposed = true;
        }

        private DdsFile Encode(byte[] pixels, CompressionFormat format)
        {
            var encoder = new BcEncoder();
            encoder.OutputOptions.Format = format;
            encoder.OutputOptions.Quality = CompressionQuality.Fast;
            encoder.OutputOptions.FileFormat = OutputFileFormat.Dds;
            encoder.OutputOptions.GenerateMipMaps = _metadata.MipLevels > 1;
            encoder.OutputOptions.MaxMipMapLevel = _metadata.MipLevels;
            return encoder.EncodeToDds(pixels, _metadata.Width, _metadata.Height, PixelFormat.Rgba32);
        }

        private static byte[] Decode(DdsFile dds)
        {
            var colors = new BcDecoder().Decode(dds);
            return MemoryMarshal.AsBytes(colors.AsSpan()).ToArray();
        }

        private byte[] RequirePixels()
        {
            CheckNotDisposed();
            return _rgba ?? throw new InvalidOperationException("Block-compressed image: decompress it first");
        }

        private void CheckNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ScratchImage));
            }
        }

        private static bool IsCompressed(DXGI_FORMAT format)
        {
            return format >= DXGI_FORMAT.BC1_TYPELESS && format <= DXGI_FORMAT.BC5_SNORM
                || format >= DXGI_FORMAT.BC6H_TYPELESS && format <= DXGI_FORMAT.BC7_UNORM_SRGB;
        }

        private static DXGI_FORMAT ToDxgi(CompressionFormat format)
        {
            switch (format)
            {
                case CompressionFormat.Bc1:
                case CompressionFormat.Bc1WithAlpha: return DXGI_FORMAT.BC1_UNORM;
                case CompressionFormat.Bc2: return DXGI_FORMAT.BC2_UNORM;
                case CompressionFormat.Bc3: return DXGI_FORMAT.BC3_UNORM;
                case CompressionFormat.Bc4: return DXGI_FORMAT.BC4_UNORM;
                case CompressionFormat.Bc5: return DXGI_FORMAT.BC5_UNORM;
                case CompressionFormat.Bc6U: return DXGI_FORMAT.BC6H_UF16;
                case CompressionFormat.Bc6S: return DXGI_FORMAT.BC6H_SF16;
                case CompressionFormat.Bc7: return DXGI_FORMAT.BC7_UNORM;
                case CompressionFormat.Rgba: return DXGI_FORMAT.R8G8B8A8_UNORM;
                case CompressionFormat.Bgra: return DXGI_FORMAT.B8G8R8A8_UNORM;
                case CompressionFormat.Rg: return DXGI_FORMAT.R8G8_UNORM;
                case CompressionFormat.R: return DXGI_FORMAT.R8_UNORM;
                default: return DXGI_FORMAT.UNKNOWN;
            }
        }

        private static CompressionFormat ToCompressionFormat(DXGI_FORMAT format)
        {
            switch (format)
            {
                case DXGI_FORMAT.BC1_TYPELESS:
                case DXGI_FORMAT.BC1_UNORM:
                case DXGI_FORMAT.BC1_UNORM_SRGB: return CompressionFormat.Bc1;
                case DXGI_FORMAT.BC2_TYPELESS:
                case DXGI_FORMAT.BC2_UNORM:
                case DXGI_FORMAT.BC2_UNORM_SRGB: return CompressionFormat.Bc2;
                case DXGI_FORMAT.BC3_TYPELESS:
                case DXGI_FORMAT.BC3_UNORM:
                case DXGI_FORMAT.BC3_UNORM_SRGB: return CompressionFormat.Bc3;
                case DXGI_FORMAT.BC4_TYPELESS:
                case DXGI_FORMAT.BC4_UNORM: return CompressionFormat.Bc4;
                case DXGI_FORMAT.BC5_TYPELESS:
                case DXGI_FORMAT.BC5_UNORM: return CompressionFormat.Bc5;
                case DXGI_FORMAT.BC7_TYPELESS:
                case DXGI_FORMAT.BC7_UNORM:
                case DXGI_FORMAT.BC7_UNORM_SRGB: return CompressionFormat.Bc7;
                default: throw new NotSupportedException("Cannot compress to " + format);
            }
        }
    }
}
