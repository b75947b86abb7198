/*
 * Defines the export step announced as "Creating mapping elements.", whose position, 3, comes from
 * StepOrderProvider at construction.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps
{
    public class CreateMappingElementsStep : Step
    {
        #region Constructor
        public CreateMappingElementsStep() : base("CreateMappingElementsStep", "Creating mapping elements.", new StepOrderProvider().GetOrder(typeof(CreateMappingElementsStep))) { }
        #endregion
    }
}
