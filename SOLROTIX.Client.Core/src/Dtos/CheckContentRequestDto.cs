/*
 * Carries the mods to check, plus an IgnoreCache flag, in one request.
 */
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class CheckContentRequestDto
    {
        public bool IgnoreCache { get; set; }

        public IList<GameModDto> Mods { get; set; } 
    }
}
