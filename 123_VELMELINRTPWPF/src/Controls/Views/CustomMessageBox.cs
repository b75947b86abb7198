/*
 * Shows a Windows Forms message box whose text, title, buttons, icon and button captions all come
 * from a MessageStructure. Show runs on the WPF dispatcher thread and sets the caption overrides
 * on MessageBoxManager before registering it. It then shows the box with a topmost owner form.
 * Unregistering happens in finally, so the overrides are cleared whether the box opens or the
 * manager fails.
 */
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace VELMELIN.RTP.WPF.Controls.Views
{
    using VELMELIN.RTK.WPF.Messages;

    using log4net;

    internal class CustomMessageBox
    {
        private readonly string _message;

        private readonly string _title;

        private readonly string _yesButtonText;

        private readonly string _noButtonText;

        private readonly string _okButtonText;

        private readonly MessageBoxButtons _buttons;

        private readonly MessageBoxIcon _icon;

        /// <summary>
        /// The arguments fill the message's {0}, {1}... placeholders.
        /// </summary>
        public CustomMessageBox(MessageStructure messageStructure, params string[] messageArguments)
            : this(
                messageArguments.Length > 0 ? string.Format(messageStructure.Message, messageArguments) : messageStructure.Message, 
                messageStructure.Header, 
                messageStructure.YesButton, 
                messageStructure.NoButton,
                messageStructure.OkButton,
                messageStructure.Buttons, 
                messageStructure.Icon)
        { }

        /// <summary>
        /// Stores the values already resolved by the public constructor, which is the only caller.
        /// </summary>
        private CustomMessageBox(
            string message, 
            string title, 
            string yesButtonText, 
            string noButtonText,
            string okButtonText,
            MessageBoxButtons buttons, 
            MessageBoxIcon icon)
        {
            this._message = message;
            this._title = title;
            this._yesButtonText = yesButtonText;
            this._noButtonText = noButtonText;
            this._okButtonText = okButtonText;
            this._buttons = buttons;
            this._icon = icon;
        }

        public DialogResult Show()
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and blocks the caller until it
            // returns, so callers on background threads get the user's answer synchronously.
            return Application.Current.Dispatcher.Invoke(
                () => 
                    {
                        try
                        {
                            // The captions are assigned before Register, so they are already in
                            // place when the box is shown.
                            MessageBoxManager.Yes = this._yesButtonText;
                            MessageBoxManager.No = this._noButtonText;
                            MessageBoxManager.OK = this._okButtonText;
                            MessageBoxManager.Register();

                            // A new Form with TopMost set is used as the owner, which keeps the
                            // box above other windows.
                            return MessageBox.Show(
                                new Form { TopMost = true },
                                this._message,
                                this._title,
                                this._buttons,
                                this._icon);
                        }
                        catch (MessageBoxManagerException exc)
                        {
                            // A MessageBoxManager failure is logged as a warning and reported as
                            // No, so a Yes/No caller treats it as a refusal.
                            LogManager.GetLogger(this.GetType()).Warn(exc.Message);
                            return DialogResult.No;
                        }
                        finally
                        {
                            // Runs after both a normal return and the catch, so registration never
                            // outlasts a single Show call.
                            MessageBoxManager.Unregister();
                        }
                    });
            }
    }
}
