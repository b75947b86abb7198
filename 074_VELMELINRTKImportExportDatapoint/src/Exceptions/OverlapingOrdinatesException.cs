/*
 * Exception whose message carries the table, row, column and sheet codes; DDSColumnResolver throws
 * it when those codes match more than one column.
 */
using System;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Exceptions
{
    public class OverlapingOrdinatesException : Exception
    {
        public OverlapingOrdinatesException(string tableCode, string rowCode, string columnCode, string sheetCode)
            : base($"Missing ordinate {{t:{tableCode},y:{rowCode},x:{columnCode},z:{sheetCode}}}")
        {
        }
    }
}
