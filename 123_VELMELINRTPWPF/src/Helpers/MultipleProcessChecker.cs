/*
 * Detects a second running copy of the application with a named system-wide mutex, and asks the
 * user before shutting that copy down.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.WPF.Controls.Views;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static class MultipleProcessChecker
    {
        /// <summary>
        /// Created already owned, so the first process to create this name holds it for as long as
        /// the static field lives, and later processes open it unowned.
        /// </summary>
        private static Mutex mutex = new Mutex(true, "a10bb437-ee5b-4a7d-ade2-f92c65c3f542");

        public static void CheckAppIsOpen()
        {
            // In the owning process the wait succeeds at once because the mutex is re-entrant, and
            // the release undoes only that extra wait, so ownership is kept.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                mutex.ReleaseMutex();
            }
            else
            {
                var messageBox = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("MultipleProcessChecker_ApplicationAlreadyOpen"));
                var result = messageBox.Show();

                // Shutdown is queued on the dispatcher and happens only on OK; any other answer
                // leaves this copy running.
                if (result == DialogResult.OK)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                }
            }
        }
    }
}
