/*
 * Launch outcome: a success flag and an error message.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class LaunchAcResponseDto
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }
}
