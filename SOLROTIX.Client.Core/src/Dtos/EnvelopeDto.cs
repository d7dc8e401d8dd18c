/*
 * Message holder of three strings: a type tag, SecureParams and a JSON payload string.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class EnvelopeDto
    {
        public string Type { get; set; }

        public string SecureParams { get; set; }

        public string PayloadJson { get; set; }
    }
}
