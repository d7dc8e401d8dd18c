/*
 * Abstracts user prompts: a yes/no confirmation, plus info and error messages.
 */
namespace SOLROTIX.Client.Core
{
    public interface IUserInteractionService
    {
        bool Confirm(string message);

        void ShowInfo(string message);

        void ShowError(string message);
    }
}
