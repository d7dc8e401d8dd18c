namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Represents a command that can be converted to JSON string.
    /// </summary>
    /// <remarks>
    /// Not all commands implements this interface, as long as not all of them make sense to be serialized (e.g. Cancellation command).
    /// Used in run-time debug log creation, command history and command queue persistance.
    /// </remarks>
    public interface ISerializableCommand : ICommand
    {
        /// <summary>
        /// Produces captured command variables as a JSON string.
        /// </summary>
        /// <remarks>
        /// This JSON string must be directly accepted by <see cref="CommandManager.CreateCommandFromJson(Type, string)">CreateCommandFromJson method</see> somehow.
        /// Use simple and flatten properties to produce such JSON.
        /// </remarks>
        /// <returns>JSON string with values that are enough to deserialize required command.</returns>
        string Serialize();
    }
}
