using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Runs the inner command in a copy of this app started with administrator rights as
    /// "/command &lt;text&gt;", where the text is the base64 of a JSON naming the command type and
    /// its serialized data. The copy runs the command and exits; its exit code tells the result.
    /// </summary>
    public class ElevatedCommand : ICommand
    {
        protected readonly ISerializableCommand InnerCommand;

        public ElevatedCommand(ISerializableCommand innerCommand)
        {
            InnerCommand = innerCommand;
        }

        public string Type => InnerCommand.Type;

        public virtual string StatusText { get; protected set; } = "Waiting for the administrator copy of the app...";

        public virtual int? StatusProgress { get; protected set; }

        public virtual bool Cancellable => false;

        public string DefaultErrorText => InnerCommand.DefaultErrorText;

        public event Action<ICommand> StatusChanged;

        public virtual Task ExecuteAsync(CancellationToken? cancellationToken = null)
        {
            return ExecuteElevatedAsync();
        }

        protected async Task ExecuteElevatedAsync()
        {
            StatusText = "Waiting for the administrator copy of the app...";
            StatusProgress = null;
            OnStatusChanged();

            var startInfo = new ProcessStartInfo
            {
                FileName = Assembly.GetEntryAssembly().Location,
                Arguments = "/command " + CreateCommandText(InnerCommand),
                Verb = "runas",
                UseShellExecute = true,
            };

            Logger.Current.Info($"Running {InnerCommand.GetType()} elevated");

            using (var process = Process.Start(startInfo))
            {
                await Task.Run(() => process.WaitForExit());

                if (process.ExitCode != 0)
                {
                    throw new Exception($"Elevated {InnerCommand.Type} command exited with code {process.ExitCode}");
                }
            }
        }

        protected void OnStatusChanged()
        {
            StatusChanged?.Invoke(this);
        }

        public static string CreateCommandText(ISerializableCommand command)
        {
            var json = JsonConvert.SerializeObject(new ElevatedCommandText
            {
                CommandType = command.GetType().FullName,
                CommandJson = command.Serialize(),
            });
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// Runs the command that CreateCommandText described, in this process. A failure is
        /// logged and leaves exit code 1 for the process that started this one.
        /// </summary>
        public static async Task ExecuteInnerCommandAsync(string text)
        {
            try
            {
                var json = Encoding.UTF8.GetString(Convert.FromBase64String(text));
                var commandText = JsonConvert.DeserializeObject<ElevatedCommandText>(json);
                var commandType = typeof(ElevatedCommand).Assembly.GetType(commandText.CommandType, true);
                var command = CommandManager.CreateCommandFromJson(commandType, commandText.CommandJson);

                Logger.Current.Info($"Running inner command {commandType}");
                await command.ExecuteAsync();
                Logger.Current.Info($"Inner command {commandType} finished");
            }
            catch (Exception ex)
            {
                Logger.Current.Error("Inner command failed", ex);
                Environment.ExitCode = 1;
            }
        }

        private class ElevatedCommandText
        {
            public string CommandType { get; set; }

            public string CommandJson { get; set; }
        }
    }
}
