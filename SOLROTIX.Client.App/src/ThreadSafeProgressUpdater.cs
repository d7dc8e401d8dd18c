/*
 * Lets background threads post progress and has the UI thread receive it. Each post overwrites the
 * stored value under a lock, and a WinForms timer on the creating thread checks every 50 ms,
 * passing on only the latest value and only when it has changed. Values posted between two ticks
 * are dropped, so the callback runs at most 20 times a second.
 */
using System;
using System.Windows.Forms;

namespace SOLROTIX.Client.App
{
    class ThreadSafeProgressUpdater<TProgress> : IDisposable
    {
        private object _updateLock = new object();
        /// <summary>
        /// A WinForms timer raises Tick on the message loop of the thread that created it, so the
        /// object must be built on the UI thread.
        /// </summary>
        private Timer _timer;

        public TProgress LastProgress { get; private set; }

        public bool Invalidated { get; private set; }

        public Action<TProgress> UpdateMainThread { get; set; }

        public ThreadSafeProgressUpdater(Action<TProgress> updateMainThread)
        {
            _timer = new Timer
            {
                Interval = 50,
                Enabled = true,
            };
            _timer.Tick += TimerTick;
            this.UpdateMainThread = updateMainThread;
        }

        public void UpdateFromBackgroundThread(TProgress progress)
        {
            lock (_updateLock)
            {
                this.LastProgress = progress;
                this.Invalidated = true;
            }
        }

        /// <summary>
        /// The callback runs while the lock is held, so a background post waits until the callback
        /// returns.
        /// </summary>
        void TimerTick(object sender, EventArgs e)
        {
            lock (_updateLock)
            {
                if (Invalidated)
                {
                    this.UpdateMainThread?.Invoke(LastProgress);
                    this.Invalidated = false;
                }
            }
        }

        /// <summary>
        /// Stops the ticks; progress posted after this point is never delivered.
        /// </summary>
        public void Dispose()
        {
            _timer.Enabled = false;
            _timer.Dispose();
        }
    }
}
