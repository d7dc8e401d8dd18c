/*
 * Bundles what a game launch needs: server address and ports, password, driver identity, car,
 * skin, track and config, event id, mods and extra flags.
 */
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class LaunchAcRequestDto
    {
        public string RemoteIp { get; set; }

        public int TcpPort { get; set; }

        public int HttpPort { get; set; }

        public string Title { get; set; }

        public string Password { get; set; }

        public string DriverName { get; set; }

        public string DriverGuid { get; set; }

        public string Car { get; set; }

        public string Skin { get; set; }

        public string Track { get; set; }

        public string TrackConfig { get; set; }

        public string NationalityCode3 { get; set; }

        public int EventId { get; set; }

        public IList<GameModDto> Mods { get; set; }

        public bool SafeMode { get; set; }

        /// <summary>
        /// WaitAC and DetectAC default to null, so a caller can leave them unset instead of being
        /// forced to 0 or false.
        /// </summary>
        public int? WaitAC { get; set; } = null;

        public bool? DetectAC { get; set; } = null;

        public string Params { get; set; }
    }
}
