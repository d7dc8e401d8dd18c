/*
 * Describes one mod: its metadata, a checksum map and a raw JSON Data string that GetData turns
 * into a GameModDataDto when asked.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SOLROTIX.Client.Core.Dtos
{
    public class GameModDto
    {
        public string Uid { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }

        public string Type { get; set; }

        public string Version { get; set; }

        public string Data { get; set; }
        
        public IDictionary<string, string> Checksums { get; set; } 

        /// <summary>
        /// Parses Data again on each call, so edits to a returned object are not kept. Null or
        /// empty Data gives null, and malformed JSON throws.
        /// </summary>
        public GameModDataDto GetData()
        {
            if (!string.IsNullOrEmpty(this.Data))
            {
                return JsonConvert.DeserializeObject<GameModDataDto>(this.Data);
            }

            return null;
        }
    }
}
