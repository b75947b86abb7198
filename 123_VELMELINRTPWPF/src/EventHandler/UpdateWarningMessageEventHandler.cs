/*
 * Shows or hides a table view's warning icon on the UI thread. A non-empty message makes the icon
 * visible with the message as its tooltip, while a null or empty message hides it. Nothing happens
 * when the control manager has no table view yet.
 */
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Event;
using GalaSoft.MvvmLight.Threading;
using System.Windows;

namespace VELMELIN.RTP.WPF.EventHandler
{
    public class UpdateWarningMessageEventHandler : IEventHandler<UpdateWarningMessageEvent>
    {
        public void Handle(UpdateWarningMessageEvent _event)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                if (_event.ControlManager.TableView != null)
                {
                    if (!string.IsNullOrEmpty(_event.Message))
                    {
                        _event.ControlManager.TableView.warningIcon.Visibility = Visibility.Visible;
                        _event.ControlManager.TableView.warningIcon.ToolTip = _event.Message;
                    }
                    else
                    {
                        // Hidden keeps the icon's layout space, and the previous tooltip is left
                        // unchanged.
                        _event.ControlManager.TableView.warningIcon.Visibility = Visibility.Hidden;
                    }
                }
            });
        }
    }
}
