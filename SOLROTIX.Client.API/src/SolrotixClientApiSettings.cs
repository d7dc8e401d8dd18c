/*
 * Configuration for Start: ListenPort sets the loopback port, SteamPath feeds Info's Steam id
 * lookup, and Version answers ping and info.
 */
using System;

namespace SOLROTIX.Client.API
{
    public class SolrotixClientApiSettings
    {
        public int ListenPort { get; set; }
        public string AssettoPath { get; set; }
        public string MyAssettoPath { get; set; }
        public string SteamPath { get; set; }
        public string Version { get; set; }
        public string DboxLauncherPath { get; set; }
    }
}
