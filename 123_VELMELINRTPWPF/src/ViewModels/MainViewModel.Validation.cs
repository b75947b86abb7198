/*
 * Builds the validation commands. Report and table validation wrap CommandsAction delegates
 * through CommandsHelper, using a CommandsAction instance separate from the one in the tables
 * part, and configuring validations is a class of its own.
 */
using VELMELIN.RTP.WPF.Commands;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        partial void CreateValidationCommands()
        {
            var commandsAction = new CommandsAction.CommandsAction();
            var commandsHelper = new CommandsHelper();
            ValidateReportCommand = commandsHelper.GetValidateReportCommand(commandsAction.ValidateReportAction);
            ValidateTableCommand = commandsHelper.GetValidateTableCommand(commandsAction.ValidateTableAction);
            ConfigureValidationsCommand = new ConfigureValidationsCommand();
        }
    }
}
