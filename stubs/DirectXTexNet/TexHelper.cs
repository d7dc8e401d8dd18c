// Stand-in for DirectXTexNet (a native Windows wrapper, not served here): DDS files are read with
// BCnEncoder.Net, so no native implementation has to be loaded and Instance is always set.
using System.IO;
using BCnEncoder.Shared.ImageFiles;

namespace DirectXTexNet
{
    public class TexHelper
    {
        public static TexHelper Instance { get; private set; } = new TexHelper();

        /// <summary>
        /// The real wrapper loads its native implementation from this file; here every call is
        /// already served, so the file is not needed.
        /// </summary>
        public static void LoadInstanceFrom(string implementationFile)
        {
            Instance = Instance ?? new TexHelper();
        }

        public ScratchImage LoadFromDDSFile(string path, DDS_FLAGS flags)
        {
            using (var stream = File.OpenRead(path))
            {
                return ScratchImage.FromDds(DdsFile.Load(stream));
            }
        }
    }
}
