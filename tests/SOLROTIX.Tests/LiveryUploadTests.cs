/*
 * Tests the skin upload for two games against local HTTP servers on the port named in
 * SOLROTIX_PORTAL_API_URL. For the first game, the upload form lists a car's skins minus excluded
 * prefixes, zips the textures with ui_skin.json and posts the zip. The server reads the multipart
 * "file" part back so the test can check texture sizes and formats in the DDS headers, and a 401
 * reply must reach the status label. For the second game, skins are read from the documents
 * Customs folders, packed with a square preview, then installed into an empty folder and read
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using BCnEncoder.Encoder;
using BCnEncoder.Shared;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SOLROTIX.Client.App.SkinUpload;
using SOLROTIX.Client.Mods.Core;
using Xunit;

namespace SOLROTIX.Tests
{
    public class LiveryUploadTests
    {
        /// <summary>
        /// One free port, picked when the class loads, serves every server here so that it matches
        /// the portal URL.
        /// </summary>
        private static readonly int PortalPort = LocalHttpServer.FreePort();

        static LiveryUploadTests()
        {
            // Read once by the portal client, so it is set before the client is first used.
            Environment.SetEnvironmentVariable("SOLROTIX_PORTAL_API_URL", "http://127.0.0.1:" + PortalPort);
            MainFormHarness.InitializeLogger();
        }

        private static byte[] ReceivedZip(System.Net.HttpListenerContext context, List<string> requests)
        {
            var content = new StreamContent(context.Request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(context.Request.ContentType);
            // The body is parsed as multipart, and the part whose name, with quotes trimmed, is
            // "file" holds the uploaded zip.
            var file = content.ReadAsMultipartAsync().Result.Contents.Single(x => x.Headers.ContentDisposition.Name.Trim('"') == "file");
            // Locked because the server may call the handler on a thread other than the test's.
            lock (requests) requests.Add(context.Request.Url.PathAndQuery);
            return file.ReadAsByteArrayAsync().Result;
        }

        [Fact]
        public void Game1_dialog_lists_the_car_skins_packs_a_downscaled_bc3_texture_and_uploads_it()
        {
            var game = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "livery-" + Guid.NewGuid())).FullName;
            var skin = Directory.CreateDirectory(Path.Combine(game, "content", "cars", "ks_car", "skins", "00_red")).FullName;
            // zz_template matches the "zz_" exclusion passed to the form below, so only 00_red is
            // listed.
            Directory.CreateDirectory(Path.Combine(game, "content", "cars", "ks_car", "skins", "zz_template"));
            File.WriteAllText(Path.Combine(skin, "ui_skin.json"), "{\"skinname\":\"Red\"}");
            // notes.txt is neither a texture nor ui_skin.json, and the zip assertion checks that
            // it is left out.
            File.WriteAllText(Path.Combine(skin, "notes.txt"), "left out");
            var encoder = new BcEncoder(CompressionFormat.Rgba);
            encoder.OutputOptions.GenerateMipMaps = false;
            using (var dds = File.Create(Path.Combine(skin, "body.dds")))
            {
                // A 4096x2048 uncompressed RGBA texture without mipmaps, which the upload must
                // halve to 2048x1024.
                encoder.EncodeToDds(new byte[4096 * 2048 * 4], 4096, 2048, PixelFormat.Rgba32).Write(dds);
            }
            // An uncompressed B8G8R8A8 texture, whose format number lies between BC5 and BC6H.
            encoder.OutputOptions.Format = CompressionFormat.Bgra;
            using (var dds = File.Create(Path.Combine(skin, "decal.dds")))
            {
                encoder.EncodeToDds(new byte[64 * 64 * 4], 64, 64, PixelFormat.Rgba32).Write(dds);
            }

            var requests = new List<string>();
            byte[] uploaded = null;
            using (new LocalHttpServer(context =>
            {
                uploaded = ReceivedZip(context, requests);
            }, PortalPort))
            using (var form = new AcSkinUploadForm(15, "token+1", "ks_car", game, new[] { "zz_" }))
            {
                form.LoadSkins();
                Assert.Equal(new[] { "00_red" }, form.Skins.Select(x => x.Title));

                Assert.True(RunWhilePumping(() => form.UploadAsync(form.Skins[0])));

                // The car id 15 is in the path and the token travels as _tat, with its "+" encoded
                // as %2b.
                Assert.Equal(new[] { "/api/client-app/cars/15/skins?_tat=token%2b1" }, requests);
                using (var zip = new ZipArchive(new MemoryStream(uploaded)))
                {
                    Assert.Equal(new[] { "body.dds", "decal.dds", "ui_skin.json" }, zip.Entries.Select(x => x.FullName).OrderBy(x => x));
                    foreach (var texture in new[] { ("body.dds", 2048, 1024), ("decal.dds", 64, 64) })
                    {
                        // The first 148 bytes cover the 4-byte "DDS " magic, the 124-byte header
                        // and the 20-byte DX10 extension; height sits at 12, width at 16 and the
                        // four-character code at 84.
                        var header = new byte[148];
                        using (var dds = zip.GetEntry(texture.Item1).Open())
                        {
                            dds.Read(header, 0, header.Length);
                        }
                        Assert.Equal(texture.Item3, BitConverter.ToInt32(header, 12));
                        Assert.Equal(texture.Item2, BitConverter.ToInt32(header, 16));
                        var fourCc = System.Text.Encoding.ASCII.GetString(header, 84, 4);
                        // Either a DXT5 code or a DX10 header whose format field at 128 equals 77
                        // is accepted; the 64x64 decal keeps its size.
                        Assert.True(fourCc == "DXT5" || (fourCc == "DX10" && BitConverter.ToInt32(header, 128) == 77), texture.Item1 + ": " + fourCc);
                    }
                }
            }

            // A second server on the same port answers 401 with a JSON message, and the form must
            // return false and show that message.
            using (new LocalHttpServer(context =>
            {
                context.Response.StatusCode = 401;
                var body = System.Text.Encoding.UTF8.GetBytes("{\"message\":\"Upload link expired\"}");
                context.Response.OutputStream.Write(body, 0, body.Length);
            }, PortalPort))
            using (var form = new AcSkinUploadForm(15, "expired", "ks_car", game, null))
            {
                form.LoadSkins();

                // No prefix is excluded here, so the skin is picked by title.
                Assert.False(RunWhilePumping(() => form.UploadAsync(form.Skins.First(x => x.Title == "00_red"))));
                var status = (Label)typeof(SkinUploadForm).GetField("statusLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal("Upload link expired", status.Text);
            }
        }

        [Fact]
        public void Game2_package_holds_the_car_file_the_livery_and_a_square_preview()
        {
            var documents = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "acc-" + Guid.NewGuid())).FullName;
            var cars = Directory.CreateDirectory(Path.Combine(documents, "Customs", "Cars")).FullName;
            var livery = Directory.CreateDirectory(Path.Combine(documents, "Customs", "Liveries", "My Livery")).FullName;
            // carModelType 31 and customSkinName tie the car file to the "My Livery" folder;
            // broken.json is not valid JSON and must give an entry whose error names the file.
            File.WriteAllText(Path.Combine(cars, "my_car.json"), "{\"carModelType\":31,\"teamName\":\"Team\",\"customSkinName\":\"My Livery\"}");
            File.WriteAllText(Path.Combine(cars, "broken.json"), "{ not json");
            using (var image = new Image<Rgba32>(1024, 512))
            {
                image.SaveAsPng(Path.Combine(livery, "decals.png"));
            }

            var skins = new AccSkinsReader(documents).EnumerateAll().ToList();
            Assert.Contains("broken.json", skins.Single(x => x.ErrorMessage != null).ErrorMessage);
            var skin = skins.Single(x => x.ErrorMessage == null);
            Assert.Equal(31, skin.CarModel);

            // The package must hold the car file, the decals and a preview.jpg, and the 1024x512
            // decals image must yield a 512x512 preview.
            var package = new AccSkinPacker().CreatePackage(skin);

            using (var zip = ZipFile.OpenRead(package))
            {
                Assert.Equal(new[] { "Cars/my_car.json", "Liveries/My Livery/decals.png", "Liveries/My Livery/preview.jpg" },
                    zip.Entries.Select(x => x.FullName.Replace('\\', '/')).OrderBy(x => x));
                using (var preview = Image.Load(zip.GetEntry("Liveries/My Livery/preview.jpg").Open()))
                {
                    Assert.Equal(512, preview.Width);
                    Assert.Equal(512, preview.Height);
                }
            }

            // Installed into a documents folder that has no Customs yet, the package gives the
            // same car and livery back.
            var installed = Directory.CreateDirectory(Path.Combine(documents, "installed")).FullName;
            Assert.Empty(new AccSkinsReader(installed).EnumerateAll());
            Task.Run(() => new AccSkinInstaller(installed).Install(package)).Wait();
            var installedSkin = new AccSkinsReader(installed).EnumerateAll().Single();
            Assert.Equal(31, installedSkin.CarModel);
            Assert.Equal(Path.Combine(installed, "Customs", "Liveries", "My Livery", "decals.png"), installedSkin.DecalsPngFile);
        }

        private static T RunWhilePumping<T>(Func<Task<T>> start)
        {
            var task = start();
            // Pump keeps the harness's message loop running until the task finishes, so
            // continuations posted back to it can run and Result does not block.
            MainFormHarness.Pump(task, null, 120000);
            return task.Result;
        }
    }
}
