/*
 * Rewrites the module's taxonomy schema references into their JSON schema counterparts, using a
 * map built once from every module in the repository, and keeps the document type.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class ReportMapper : IReportMapper
{
    private readonly IReadOnlyDictionary<string, string> _xsdToJsonMap;
    
    public ReportMapper(IModuleRepository moduleRepository)
    {
        // ToDictionary throws if two modules share a SchemaRef, which fails construction.
        _xsdToJsonMap =  moduleRepository.GetAll()
            .ToDictionary(x => x.SchemaRef, x => x.JsonSchemaRef);
    }

    public ReportJson Map(ModuleJson module)
    {
        var items = new List<string>(module.DocumentInfo.Taxonomy.Count());
        
        foreach (string taxoItem in module.DocumentInfo.Taxonomy)
        {
            try
            {
                items.Add(_xsdToJsonMap[taxoItem]);
            }
            catch (KeyNotFoundException)
            {
                // The rethrow names the missing taxonomy entry, and no partial report is returned.
                throw new KeyNotFoundException($"Unable to find {taxoItem} in the module repository.");
            }
        }

        return new ReportJson(new ReportDocumentInfo(module.DocumentInfo.DocumentType, items));
    }
}
