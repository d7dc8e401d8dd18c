/*
 * Packs a car skin into a zip in the temp folder, after copying only dds, json, ini, png, jpg and
 * jpeg files and shrinking large DDS textures. The constructor makes sure the DirectXTex native
 * implementation is loaded, since DownscaleDdsTexture goes through TexHelper.Instance.
 * CreatePackage copies into a scratch folder, rewrites each .dds there and zips that folder, so
 * the skin's own folder is only read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using DirectXTexNet;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.Mods.Core
{
    public class AcSkinPacker
    {
        private readonly ILogger _logger;

        public AcSkinPacker(ILogger logger)
        {
            // TexHelper.Instance is static, so the implementation assembly is loaded by name once
            // per process, and later packers skip this.
            if (TexHelper.Instance == null)
            {
                // Try loading from the current directory explicitly
                var helperImplFile = Assembly.Load("directxtexnetimpl")?.Location;

                logger.Info("Loading DirectXTexNetImpl.dll from " + helperImplFile);
                
                TexHelper.LoadInstanceFrom(helperImplFile);
            }

            _logger = logger;
        }

        public string CreatePackage(AcSkin skin)
        {
            // Scratch folder and zip are named from Skinname alone: skin red_01 gives
            // SolrotixLiveryPackage_red_01 and SolrotixLiveryPackage_red_01.zip under the temp
            // path. Any leftovers of that name are deleted first.
            var tempDir = Path.Combine(Path.GetTempPath(), "SolrotixLiveryPackage_" + skin.Skinname);

            if (Directory.Exists(tempDir))
            {
                Directory.Delete(tempDir, true);
            }

            Directory.CreateDirectory(tempDir);

            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.dds");
            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.json");
            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.ini");
            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.png");
            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.jpg");
            FileCopyHelper.Copy(skin.SkinFolder, tempDir, "*.jpeg");

            DownscaleDdsTexturesInFolder(tempDir);

            // Build the full path of the output file.
            var zipFilepath = Path.Combine(Path.GetTempPath(), "SolrotixLiveryPackage_" + skin.Skinname + ".zip");
            if (File.Exists(zipFilepath))
            {
                File.Delete(zipFilepath);
            }
            // false keeps the scratch folder itself out of the archive, so the files sit at the
            // zip root.
            ZipFile.CreateFromDirectory(tempDir, zipFilepath,
                CompressionLevel.Optimal, false);

            return zipFilepath;
        }

        /// <summary>
        /// Rewrites every .dds in the folder in place. A file that fails is logged and left as
        /// copied, and the loop goes on.
        /// </summary>
        public void DownscaleDdsTexturesInFolder(string folder)
        {
            foreach (var path in Directory.EnumerateFiles(folder, "*.dds"))
            {
                try
                {
                    DownscaleDdsTexture(path, 2048);

                    _logger.Info("Downscaled DDS texture " + path);
                }
                catch (Exception e)
                {
                    _logger.Error($"Failed to downscale DDS texture {path}: {e}", e);
                }

            }
        }

        /// <summary>
        /// Every file is re-encoded as BC3_UNORM, even when no resize is needed. Block-compressed
        /// sources are decompressed first so Resize and Compress get uncompressed pixels.
        /// </summary>
        private static void DownscaleDdsTexture(string ddsFilePath, int maxDimension)
        {
            var scratchImage = TexHelper.Instance.LoadFromDDSFile(ddsFilePath, DDS_FLAGS.NONE);
            try
            {
                var metadata = scratchImage.GetMetadata();

                // These enum ranges cover the BC1 to BC5 and BC6H to BC7 block formats; the plain
                // B8G8R8A8 and similar formats between them are not compressed.
                if ((metadata.Format >= DXGI_FORMAT.BC1_TYPELESS && metadata.Format <= DXGI_FORMAT.BC5_SNORM)
                    || (metadata.Format >= DXGI_FORMAT.BC6H_TYPELESS && metadata.Format <= DXGI_FORMAT.BC7_UNORM_SRGB))
                {
                    // Decompress first
                    var decompressed = scratchImage.Decompress(DXGI_FORMAT.UNKNOWN);
                    scratchImage.Dispose(); // Dispose old scratchImage to free memory sooner
                    scratchImage = decompressed;
                }

                // The metadata read before decompression still holds, since decompressing keeps
                // the dimensions.
                if (metadata.Width > maxDimension || metadata.Height > maxDimension)
                {
                    // Scales so the longer side becomes maxDimension. For example, 4096x2048 with
                    // 2048 gives 2048x1024, and integer division truncates odd results.
                    int largestDimension = metadata.Width > metadata.Height ? metadata.Width : metadata.Height;
                    var resized = scratchImage.Resize(
                        0,
                        (metadata.Width * maxDimension) / largestDimension,
                        (metadata.Height * maxDimension) / largestDimension,
                        TEX_FILTER_FLAGS.DEFAULT);

                    // Level 0 asks for a full mip chain. Images that are not resized keep the mip
                    // levels they were loaded with.
                    var withMipmaps = resized.GenerateMipMaps(TEX_FILTER_FLAGS.DEFAULT, 0);

                    resized.Dispose();
                    scratchImage.Dispose();
                    scratchImage = withMipmaps;
                }

                using (var compressed = scratchImage.Compress(
                    DXGI_FORMAT.BC3_UNORM,
                    TEX_COMPRESS_FLAGS.PARALLEL,
                    0f))
                {
                    compressed.SaveToDDSFile(DDS_FLAGS.NONE, ddsFilePath);
                }
            }
            finally
            {
                // Disposes whichever image is current, original or replacement, including when an
                // exception was thrown.
                if (!scratchImage.IsDisposed)
                {
                    scratchImage.Dispose();
                }
            }
        }
    }
}
