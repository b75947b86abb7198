/*
 * Entry points that each create a new action object and pass their parameter on, cast with as to
 * an AvalonDock DockingManager. A parameter of any other type reaches the action as null.
 */
namespace VELMELIN.RTP.WPF.CommandsAction
{
    public class CommandsAction
    {
        /// <summary>
        /// SaveAllTableAction ignores the docking manager it is given and only publishes an event.
        /// </summary>
        public void SaveAllTableAction(object obj)
        {
            Saving.SaveAllTableAction saveAllTableAction = new Saving.SaveAllTableAction();
            saveAllTableAction.StartSaveAllTable(obj as Xceed.Wpf.AvalonDock.DockingManager);
        }

        public void SaveTableAction(object obj)
        {
            Saving.SaveTableAction saveTableAction = new Saving.SaveTableAction();
            saveTableAction.StartSaveTable(obj as Xceed.Wpf.AvalonDock.DockingManager);
        }

        /// <summary>
        /// Validates the whole report behind the active tab; the next method validates only that
        /// tab's table.
        /// </summary>
        public void ValidateReportAction(object obj)
        {
            Validations.ValidateReportAction validateReportAction = new Validations.ValidateReportAction();
            validateReportAction.StartValidate(obj as Xceed.Wpf.AvalonDock.DockingManager);
        }

        public void ValidateTableAction(object obj)
        {
            Validations.ValidateTableAction validateTableAction = new Validations.ValidateTableAction();
            validateTableAction.StartValidate(obj as Xceed.Wpf.AvalonDock.DockingManager);
        }

        public void ImportXbrlAction(object obj)
        {
        }
    }
}
