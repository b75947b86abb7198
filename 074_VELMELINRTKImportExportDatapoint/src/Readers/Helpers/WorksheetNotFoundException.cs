/*
 * Exception OpenXMLWorkbookHelper throws when the requested sheet name is not in the workbook.
 */
using System;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers
{
    public class WorksheetNotFoundException: Exception
    {
        public WorksheetNotFoundException()
        {

        }
    }
}
