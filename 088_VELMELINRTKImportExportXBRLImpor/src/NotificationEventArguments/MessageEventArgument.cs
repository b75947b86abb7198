/*
 * Event argument carrying one text message, which ToString returns unchanged.
 */
using System;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer.NotificationEventArguments
{
    public class MessageEventArgument : EventArgs
    {
        public MessageEventArgument(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString()
        {
            return Message;
        }
    }
}
