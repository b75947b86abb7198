/*
 * Defines the export step announced as "Resolving Excel template.", whose position, 1, comes from
 * StepOrderProvider at construction.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps
{
    public class ResolvingExcelTemplateStep : Step
    {
        #region Constructor
        public ResolvingExcelTemplateStep() : base("ResolvingExcelTemplateStep", "Resolving Excel template.", new StepOrderProvider().GetOrder(typeof(ResolvingExcelTemplateStep))) { }
        #endregion
    }
}
