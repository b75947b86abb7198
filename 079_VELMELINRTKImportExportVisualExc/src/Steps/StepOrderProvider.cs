/*
 * Maps each export step type to its fixed position in the export sequence, and each step's
 * constructor asks for its own. The order is template resolution 1, table of contents 2, mapping
 * elements 3, DDS export 4 and saving 5.
 */
using System;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Steps
{
    internal class StepOrderProvider
    {
        #region Public methods
        /// <summary>
        /// Gets the order of the step.
        /// </summary>
        /// <param name="type">Type of the step.</param>
        /// <returns>Order of the step</returns>
        public Int32 GetOrder(Type type)
        {
            if (type == typeof(ResolvingExcelTemplateStep))
            {
                return 1;
            }
            else if (type == typeof(TOCBuildingStep))
            {
                return 2;
            }
            else if (type == typeof(CreateMappingElementsStep))
            {
                return 3;
            }
            else if (type == typeof(ExportingDDSStep))
            {
                return 4;
            }
            else if (type == typeof(SavingExcelStep))
            {
                return 5;
            }
            // Any other type, null included, gets -1. A new step therefore needs a branch here to
            // receive a real position.
            return -1;
        }
        #endregion
    }
}
