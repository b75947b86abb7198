/*
 * Names the preparing-tables progress step, identified by the ChooseTablesViewModel type name.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.WPF.ImportExport.ViewModels.Steps
{
    public class CreatePrepareTablesStep : Step
    {
        public CreatePrepareTablesStep() : base(nameof(ChooseTablesViewModel), "Preparing tables.")
        {
        }
    }
}
