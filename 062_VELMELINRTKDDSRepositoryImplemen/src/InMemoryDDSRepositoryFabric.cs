/*
 * Builds an empty in-memory repository for a report and a DDS structure. Its code comes from the
 * report's instance ID, the table code and the module's taxonomy. The multi-currency columns are
 * the fact columns flagged IsMultiCurrency.
 */
using System.Linq;
using VELMELIN.RTK.DDS.Repository.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.Repository.Implementation.InMemory
{
    public class InMemoryDDSRepositoryFabric : IDDSRepositoryFabric
    {
        public IDDSRepository GetRepository(IReport report, IDDSStructure ddsStructure)
        {
            return new InMemoryDDSRepository(
                new DDSCode(report.InstanceID, ddsStructure.TableCode.Code, report.Module.Code.TaxonomyCode, report.Module.Code.TaxonomyVersion),
                ddsStructure.FactColumns.Select(x => x.ColumnName),
                ddsStructure.ContextColumns.Select(x => x.ColumnName),
                ddsStructure.FactColumns.Where(x => x.IsMultiCurrency).Select(x => x.ColumnName)
                );
        }
    }
}
