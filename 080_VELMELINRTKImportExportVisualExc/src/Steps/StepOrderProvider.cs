/*
 * Maps each import step type to its position in the sequence: value converter 1, opening the file
 * 2, mapping 3, tables 4.
 */
using System;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Import.Steps
{
    internal class StepOrderProvider
    {
        public int GetOrder(Type type)
        {
            if(type == typeof(PreparingValueConverterStep))
            {
                return 1;
            }

            if(type == typeof(OpenExcelFileStep))
            {
                return 2;
            }

            if (type == typeof(ExtractMappingStep))
            {
                return 3;
            }

            if (type == typeof(ImportTablesStep))
            {
                return 4;
            }

            // Any type that is not one of the four steps gets -1.
            return -1;
        }
    }
}
