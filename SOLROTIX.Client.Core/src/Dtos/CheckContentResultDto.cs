/*
 * Result of a content check: a success flag, a message, and entries pairing a mod Uid with an
 * error message.
 */
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class CheckContentResultDto
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public IList<MissingGameModDto> InstallMods { get; set; }
    }
}
