/*
 * Install outcome: a success flag, a message, and a list of full GameModDto entries.
 */
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class InstallContentResultDto
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public IList<GameModDto> InstallMods { get; set; }
    }
}
