using System;
using System.Windows.Forms;

namespace SOLROTIX.Client.App.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs func on the control's UI thread, waiting for it, and returns its value; on the UI
        /// thread itself it runs at once. The control's handle must exist.
        /// </summary>
        public static T InvokeIfRequired<T>(this Control control, Func<T> func)
        {
            if (control.InvokeRequired)
            {
                return (T)control.Invoke(func);
            }

            return func();
        }
    }
}
