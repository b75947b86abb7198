/*
 * Builds the parameters CSV model from a report, the module's namespaces and the decimal variable
 * names used by its tables.
 */
using VELMELIN.DPM.DTO.Model;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IEbaParametersMapper
{
    CsvModel.CsvModel Map(IReport report, IReadOnlyDictionary<string, string> namespaces, IEnumerable<string> usedDecimalVariables);
}
