/*
 * Defines the export step announced as "Building table of content.", whose position, 2, comes from
 * StepOrderProvider at construction.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps
{
    internal class TOCBuildingStep : Step
    {
        #region Constructor
        public TOCBuildingStep() : base("TOCBuildingStep", "Building table of content.", new StepOrderProvider().GetOrder(typeof(TOCBuildingStep))) { }
        #endregion
    }
}
