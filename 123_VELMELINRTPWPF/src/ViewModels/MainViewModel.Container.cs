/*
 * Builds the container commands that the MainViewModel constructor calls for. Each run creates a
 * fresh orchestration builder with the view model's bus and executes what it builds, so nothing is
 * kept between runs. OpenRecentContainerCommand is disabled unless its parameter is a string, so
 * its cast cannot fail.
 */
using VELMELIN.RTK.WPF.Utilities;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Orchestrations;
using VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        partial void CreateContainerCommands()
        {
            // Both commands ignore their parameter and are always executable.
            ChangePackageCommand = new CommandHandler(parameter => new OpenPackageSelectorOrchestrationBuilder(_eventBus).Build().Execute(), parameter => true);
            OpenContainerCommand = new CommandHandler(parameter => new OpenExistingContainerOrchiestrationBuilder(_eventBus).Build().Execute(), parameter => true);
            // The parameter is the path chosen in the File menu's list of recent containers.
            OpenRecentContainerCommand = new CommandHandler(parameter => new OpenRecentContainerOrchestrationBuilder(_eventBus, (string)parameter).Build().Execute(), parameter => parameter is string);
            CreateNewContainerCommand = new CommandsHelper().GetCreateNewContainerCommand(parameter => new CreateNewContainerOrchestrationBuilder(_eventBus).Build().Execute());
        }
    }
}
