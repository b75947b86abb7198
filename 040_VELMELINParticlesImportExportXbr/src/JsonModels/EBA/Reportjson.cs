/*
 * Immutable positional records that hold a report's document info, made of a document type and a
 * sequence of extended entries.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA
{
    public record ReportJson(ReportDocumentInfo DocumentInfo);

    public record ReportDocumentInfo(string DocumentType, IEnumerable<string> Extends);
}
