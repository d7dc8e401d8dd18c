namespace SOLROTIX.Client.App
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an action to be executed by Background Worker.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Gets command type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets command status. Used for showing progress in UI.
        /// </summary>
        string StatusText { get; }

        /// <summary>
        /// Gets command progress (in percent). Used for showing progress in UI.
        /// </summary>
        int? StatusProgress { get; }

        /// <summary>
        /// Gets a value indicating whether command is cancellable while it is running.
        /// </summary>
        bool Cancellable { get; }

        /// <summary>
        /// Occurs when command status is changed.
        /// </summary>
        event Action<ICommand> StatusChanged;

        /// <summary>
        /// Gets default error text to be shown to user if something goes wrong.
        /// </summary>
        string DefaultErrorText { get; }

        /// <summary>
        /// Executes command's work.
        /// </summary>
        /// <returns>Async task.</returns>
        Task ExecuteAsync(CancellationToken? cancellationToken = null);
    }

    /// <summary>
    /// Extends ICommand, so a command that returns a value still runs, reports status and cancels
    /// through the same members, and can be handled wherever a plain ICommand is expected.
    /// </summary>
    public interface ICommand<TResult> : ICommand
    {
        /// <summary>
        /// Gets the value produced by the command's work. Only a getter is declared, so callers
        /// cannot set it through this interface.
        /// </summary>
        TResult Result { get; }
    }
}
