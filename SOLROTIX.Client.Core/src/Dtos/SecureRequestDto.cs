/*
 * Wraps a single string packet as a request body.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class SecureRequestDto
    {
        public string Packet { get; set; }
    }
}
