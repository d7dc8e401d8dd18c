// Stand-in for Microsoft.AspNet.Cors (not served here).
using System.Collections.Generic;

namespace System.Web.Cors
{
    public class CorsPolicy
    {
        public bool AllowAnyHeader { get; set; }

        public bool AllowAnyMethod { get; set; }

        /// <summary>
        /// Origins that may call, compared exactly, e.g. "https://site.example".
        /// </summary>
        public IList<string> Origins { get; } = new List<string>();
    }
}
