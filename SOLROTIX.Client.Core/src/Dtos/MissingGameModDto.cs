/*
 * Pairs a mod Uid with the error message reported for it.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class MissingGameModDto
    {
        public string Uid { get; set; }

        public string ErrorMessage { get; set; }
    }
}
