/*
 * Defines the export step announced as "Exporting DDS tables.", whose position, 4, comes from
 * StepOrderProvider at construction.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps
{
    internal class ExportingDDSStep : Step
    {
        #region Constructor
        public ExportingDDSStep() : base("ExportingDDSStep", "Exporting DDS tables.",  new StepOrderProvider().GetOrder(typeof(ExportingDDSStep))) { }
        #endregion
    }
}
