using System;
using System.Threading;
using System.Threading.Tasks;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Runs the inner command in this process first; only when it is denied access does it run
    /// again in an elevated copy of the app.
    /// </summary>
    public class ElevatedRetryCommand : ElevatedCommand
    {
        private bool _elevated;

        public ElevatedRetryCommand(ISerializableCommand innerCommand) : base(innerCommand)
        {
            InnerCommand.StatusChanged += c =>
            {
                if (!_elevated)
                {
                    OnStatusChanged();
                }
            };
        }

        /// <summary>
        /// Cancelling reaches the run in this process; the elevated copy runs to its end.
        /// </summary>
        public override bool Cancellable => InnerCommand.Cancellable;

        public override string StatusText
        {
            get => _elevated ? base.StatusText : InnerCommand.StatusText;
            protected set => base.StatusText = value;
        }

        public override int? StatusProgress
        {
            get => _elevated ? base.StatusProgress : InnerCommand.StatusProgress;
            protected set => base.StatusProgress = value;
        }

        public override async Task ExecuteAsync(CancellationToken? cancellationToken = null)
        {
            try
            {
                await InnerCommand.ExecuteAsync(cancellationToken);
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Current.Error("Access denied, retrying elevated", ex);
            }

            _elevated = true;
            await ExecuteElevatedAsync();
        }
    }
}
