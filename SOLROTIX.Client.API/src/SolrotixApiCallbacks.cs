/*
 * Bundles the delegates the host supplies for the controller to invoke on secure requests.
 */
using System;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;

namespace SOLROTIX.Client.API
{
    public class SolrotixApiCallbacks
    {
        /// <summary>
        /// The controller calls these four without null checks, so the host assigns each one before
        /// requests arrive.
        /// </summary>
        public Func<LaunchAcRequestDto, LaunchAcResponseDto> LaunchRequest { get; set; }
        public Func<CheckContentRequestDto, CheckContentResultDto> CheckContent { get; set; }
        public Func<InstallContentRequestDto, InstallContentResultDto> InstallContent { get; set; }
        public Func<UploadCarLiveryRequestDto, UploadCarLiveryResponseDto> UploadCarLivery { get; set; }
        
        public Func<string> GetStatusText { get; set; }
    }
}
