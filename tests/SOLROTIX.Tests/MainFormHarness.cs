using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SOLROTIX.Client.App;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// Holds a MainForm with its handle made, on the test's thread, and calls its private members
    /// the way the program does: API callbacks from another thread while this thread pumps
    /// messages.
    /// </summary>
    public sealed class MainFormHarness : IDisposable
    {
        public MainFormHarness()
        {
            InitializeLogger();

            Form = new MainForm();
            var handle = Form.Handle;
            // Closing the window stores the settings the first time; the tests' settings stay unsaved.
            Settings.FirstClosed = true;
        }

        public MainForm Form { get; }

        /// <summary>
        /// The app's logger, as Program.Main sets it up.
        /// </summary>
        public static void InitializeLogger()
        {
            if (SOLROTIX.Client.App.Logger.Current == null)
            {
                SOLROTIX.Client.App.Logger.Initialize();
            }
            SOLROTIX.Client.API.Logger.Current = SOLROTIX.Client.App.Logger.Current;
        }

        public SettingsModel Settings => Get<SettingsModel>("_settings");

        public T Get<T>(string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// Calls a private method from a pool thread, as the API does, and pumps messages here
        /// until it returns; observe is called on each pump.
        /// </summary>
        public T CallFromApiThread<T>(string method, object argument, Action observe = null)
        {
            var info = typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            var task = Task.Run(() => (T)info.Invoke(Form, new[] { argument }));
            Pump(task, observe);
            return task.Result;
        }

        public static void Pump(Task task, Action observe = null, int timeoutMs = 60000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!task.IsCompleted && DateTime.Now < until)
            {
                Application.DoEvents();
                observe?.Invoke();
                Thread.Sleep(5);
            }
            Application.DoEvents();
            if (!task.IsCompleted)
            {
                throw new TimeoutException("The call on the UI thread did not finish");
            }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
