/*
 * Request body carrying the list of mods to install.
 */
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class InstallContentRequestDto
    {
        public IList<GameModDto> Mods { get; set; }
    }
}
