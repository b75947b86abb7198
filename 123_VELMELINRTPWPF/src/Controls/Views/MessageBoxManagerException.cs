using System;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    /// <summary>
    /// Thrown when MessageBoxManager cannot hook the thread's message boxes.
    /// </summary>
    internal class MessageBoxManagerException : Exception
    {
        public MessageBoxManagerException(string message) : base(message)
        {
        }
    }
}
