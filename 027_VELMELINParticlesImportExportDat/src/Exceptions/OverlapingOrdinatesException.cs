/*
 * Exception whose message lists the table, row, column and sheet codes as t, y, x and z inside
 * braces.
 */
using System;
namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Exceptions
{
    public class OverlapingOrdinatesException : Exception
    {
        public OverlapingOrdinatesException(string tableCode, string rowCode, string columnCode, string sheetCode)
            : base($"Missing ordinate {{t:{tableCode},y:{rowCode},x:{columnCode},z:{sheetCode}}}")
        {
        }
    }
}
