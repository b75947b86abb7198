using System;
using System.Windows;
using System.Windows.Input;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.ViewModels
{
    /// <summary>
    /// What the report properties window shows around the properties: its title and the OK button
    /// (Cancel only closes). OK is enabled while the properties are valid; it hands the report on and
    /// closes the window (the command parameter).
    /// </summary>
    public abstract class ReportPropertiesWindowViewModel : IDisposable
    {
        protected readonly IEventBus _eventBus;

        protected ReportPropertiesWindowViewModel(ReportPropertiesViewModel reportProperties, IEventBus eventBus, MessageProvider messageProvider)
        {
            ReportProperties = reportProperties;
            _eventBus = eventBus;
            // The window's title is the message kept under the view model's own name.
            Title = messageProvider.GetMessageStructure(GetType().Name).Message;

            OkCommand = new CommandHandler(parameter =>
            {
                Finish(ReportProperties.GetReport());
                (parameter as Window)?.Close();
            }, parameter => ReportProperties.ReportValid);
        }

        public ReportPropertiesViewModel ReportProperties { get; }

        public string Title { get; }

        public ICommand OkCommand { get; }

        protected abstract void Finish(IReport report);

        public void Dispose()
        {
            ReportProperties.Dispose();
        }
    }
}
