/*
 * Holds a settings model and an install-content request together as one object whose two
 * properties can be serialized as a single payload.
 */
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;

namespace SOLROTIX.Client.App.InterprocessContracts
{
    public class InstallContentCommandSerializableData
    {
        public SettingsModel Settings { get; set; }
        public InstallContentRequestDto InstallContentRequest { get; set; }
    }
}
