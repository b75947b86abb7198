/*
 * Builds DDS structures for report tables from repository data. For one table it looks the table
 * up by its full framework, taxonomy and table code and reads its numeric ID from the "DB"
 * external code. It then builds the table's structure, expands it into cells, and passes the cells
 * to a shared CellToDDSBuilder, which turns them into context and fact columns. The bulk method
 * repeats this for every table the repository returns and keeps one structure per table ID. The
 * cell converter is created once, so its default-member lookup is loaded once and reused for every
 * table.
 */
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.CellBuilder;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.TableBuilder;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Structure.Builder
{
    public class Builder : IDDSStructureFabric
    {
        private readonly IAxisRepository axisRepository;
        private readonly IOrdinateRepository ordinateRepository;
        private readonly IHierarchyNodeRepository nodeRepository;
        private readonly IDimensionRepository dimensionRepository;
        private readonly IDomainRepository domainRepository;
        private readonly IMetricRepository metricRepository;
        private readonly ITableRepository tableRepository;
        private readonly IMemberRepository memberRepository;
        /// <summary>
        /// Shared by every call. It keeps per-call fields that CellsToDDS resets on entry, so calls
        /// on one Builder must not run at the same time.
        /// </summary>
        private readonly CellToDDSBuilder cellToDDS;
        private readonly CellBuilder cellBuilder;

        public Builder(IAxisRepository axisRepository, IOrdinateRepository ordinateRepository, IHierarchyNodeRepository nodeRepository, IDimensionRepository dimensionRepository,
            IDomainRepository domainRepository, IMetricRepository metricRepository, ITableRepository tableRepository, IMemberRepository memberRepository, int columnsPerTable, IMultiCurrencyHelper multiCurrencyHelper)
        {
            this.axisRepository = axisRepository;
            this.ordinateRepository = ordinateRepository;
            this.nodeRepository = nodeRepository;
            this.dimensionRepository = dimensionRepository;
            this.domainRepository = domainRepository;
            this.metricRepository = metricRepository;
            this.tableRepository = tableRepository;
            this.memberRepository = memberRepository;
            // columnsPerTable and the multi-currency helper are only passed on to the converter,
            // which also reads all domains here to cache their default members.
            cellToDDS = new CellToDDSBuilder(domainRepository, memberRepository, columnsPerTable, multiCurrencyHelper);
            cellBuilder = new CellBuilder();
        }

        public IDDSStructure GetIDDSStructureForTable(string frameworkOwner, string frameworkCode, string frameworkRelease, string taxonomyOwner,
            string taxonomyCode, string taxonomyVersion, string taxonomyRelease, string tableOwner, string tableCode, string release)
        {
            ITable rootTable = tableRepository.GetByCode(new FraTaxCode(frameworkOwner, frameworkCode, frameworkRelease, taxonomyOwner, taxonomyCode,
                taxonomyVersion, taxonomyRelease, tableOwner, tableCode, release));
            // The numeric ID names the generated tables, e.g. 42 gives T__42__C and T__42__F1. A
            // missing "DB" key throws KeyNotFoundException, and a non-numeric value throws
            // FormatException.
            int tableID = Convert.ToInt32(rootTable.ExternalCodes["DB"]);

            TableStructureBuilder rootTableStructureBuilder = new TableStructureBuilder(axisRepository, ordinateRepository, nodeRepository, dimensionRepository, domainRepository, metricRepository, tableRepository);
            TableStructure rootTableStructure = rootTableStructureBuilder.Build(new ViewStructureCode(frameworkOwner, frameworkCode, frameworkRelease,
                taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease, tableOwner, tableCode, release), 0);

            // The order of these cells matters, because the converter counts non-shaded cells as
            // it goes to assign each fact to an F-group.
            IEnumerable<Cell> rootTableCells = cellBuilder.GetCells(rootTableStructure);

            return cellToDDS.CellsToDDS(rootTableCells, rootTableStructure, tableID);
        }

        /// <summary>
        /// Returns the structures in the repository's table order.
        /// </summary>
        public IEnumerable<IDDSStructure> GetIDDSStructures()
        {
            IReadOnlyCollection<ITable> tables = tableRepository.GetAll();
            List<IDDSStructure> ddss = new List<IDDSStructure>();
            foreach (ITable t in tables)
            {
                FraTaxCode c = t.Code;
                IDDSStructure dds = GetIDDSStructureForTable(c.FrameworkOwner, c.FrameworkCode, c.FrameworkRelease, c.TaxonomyOwner, c.TaxonomyCode,
                    c.TaxonomyVersion, c.TaxonomyRelease, c.ConceptOwner, c.ConceptCode, c.Release);

                // Each table is built in full before this check, so a later table with an ID
                // already present is built and then dropped. The first structure for each ID is
                // kept.
                if (!ddss.Any(d => d.TableCode.ID == dds.TableCode.ID))
                    ddss.Add(dds);
            }
            return ddss;
        }
    }
}
