/*
 * Turns the JSON that a serializable command wrote back into a live command.
 * ElevatedCommand.ExecuteInnerCommandAsync calls this with the type name it received.
 */
using System;
using Newtonsoft.Json;
using SOLROTIX.Client.App.InterprocessContracts;

namespace SOLROTIX.Client.App
{
    public static class CommandManager
    {
        /// <summary>
        /// Builds a command back from what its Serialize wrote.
        /// </summary>
        public static ISerializableCommand CreateCommandFromJson(Type commandType, string json)
        {
            if (commandType == typeof(InstallContentCommand))
            {
                var data = JsonConvert.DeserializeObject<InstallContentCommandSerializableData>(json);
                return new InstallContentCommand(data.InstallContentRequest, data.Settings);
            }

            // Every other type ends here, so each new ISerializableCommand needs its own branch
            // above.
            throw new NotSupportedException($"Command {commandType} cannot be created from JSON");
        }
    }
}
