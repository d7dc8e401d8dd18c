/*
 * Describes a livery upload: car and game ids, car model, skin name prefixes to exclude, and an
 * access token.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class UploadCarLiveryRequestDto
    {
        public int CarId { get; set; }

        public int GameId { get; set; }

        public string CarModel { get; set; }

        public string[] ExcludeSkinnamePrefixes { get; set; }

        public string TemporaryAccessToken { get; set; }
    }
}
