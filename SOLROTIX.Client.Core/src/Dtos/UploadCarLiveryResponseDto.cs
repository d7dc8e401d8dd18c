/*
 * Upload outcome reduced to a single success flag.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class UploadCarLiveryResponseDto
    {
        public bool Success { get; set; }
    }
}
