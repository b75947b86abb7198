/*
 * Builds a dictionary, for a report, from each table's DDS structure to the repository holding
 * that report's rows of the table. It lists the module's tables through the table repository and
 * resolves each structure from the ten parts of the table's code. It then asks the repository
 * fabric for a repository over that report and structure, and raises progress after each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Repository.Fabric;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.MappingUtility
{
    public class DDSMappingUtility : IDDSMappingUtility
    {
        private readonly ITableRepository _tableRepository;
        private readonly IDDSStructureFabric _ddsStructureFabric;
        private readonly IDDSRepositoryFabric _ddsRepositoryFabric;

        public DDSMappingUtility(ITableRepository tableRepository, IDDSStructureFabric ddsStructureFabric, IDDSRepositoryFabric ddsRepositoryFabric)
        {
            _tableRepository = tableRepository;
            _ddsStructureFabric = ddsStructureFabric;
            _ddsRepositoryFabric = ddsRepositoryFabric;
        }

        public event EventHandler<OnStepProgressEventArgument> OnStepProgress;

        public DDSMapping GetMapping(IReport report)
        {
            var result = new DDSMapping();

            // Tables come from the report's module, so reports sharing a module get the same set
            // of keys.
            List<ITable> tables = _tableRepository.GetModuleTables(report.Module.Code).ToList();
            foreach (ITable table in tables)
            {
                FraTaxCode c = table.Code;
                IDDSStructure ddsStructure = _ddsStructureFabric.GetIDDSStructureForTable(c.FrameworkOwner, c.FrameworkCode, c.FrameworkRelease,
                    c.TaxonomyOwner, c.TaxonomyCode, c.TaxonomyVersion, c.TaxonomyRelease, c.ConceptOwner, c.ConceptCode, c.Release);

                // The structure is resolved first because the repository is created for this
                // report and that structure.
                IDDSRepository ddsRepository = _ddsRepositoryFabric.GetRepository(report, ddsStructure);

                // Dictionary.Add throws if two tables resolve to equal structure keys.
                result.Add(ddsStructure, ddsRepository);
                // The tables were copied to a list, so the total stays fixed. Progress is entries
                // so far over that total, for example 3 of 10 after the third table. With no
                // tables, progress is never raised.
                OnStepProgress?.Invoke(this, new OnStepProgressEventArgument(result.Count, tables.Count));
            }

            return result;
        }
    }
}
