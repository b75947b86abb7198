/*
 * Converts an old-model table into a DTO table. It builds the framework- and taxonomy-qualified
 * code and maps each shaded cell, in source order, through ShadedCellMapper. Finally it applies
 * ConceptMapper, whose return value becomes the result.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using System;
    using System.Collections.Generic;
    using Model = VELMELIN.RTK.DPM.DTO.ObjectModel.Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class TableMapper
    {
        ConceptMapper mapper = new ConceptMapper();
        ShadedCellMapper shadedCellMapper = new ShadedCellMapper();

        public Model.Table Map(OldModel.Framework framework, OldModel.Taxonomy taxonomy, OldModel.Table table)
        {
            Model.Table destTable = new Model.Table();

            // The owners contribute their Prefix here, whereas ShadedCellMapper uses Owner.Code
            // for the same framework, taxonomy and table.
            destTable.Code = new DTO.Codes.FraTaxCode(framework.Owner.Prefix, framework.Code, framework.Release, taxonomy.Owner.Prefix, taxonomy.Code, taxonomy.Version, taxonomy.Release, table.Owner.Prefix, table.Code, table.Release);
            destTable.ExternalCodes = table.ExternalCodes;

            var shadedCells = new List<DTO.Model.ITableShadedCell>();

            foreach (var shadedCell in table.TableShadedCells)
                shadedCells.Add(shadedCellMapper.Map(framework, taxonomy, table, shadedCell));

           destTable.TableShadedCells = shadedCells;

            // The as-cast returns null if ConceptMapper.Map returns something other than a
            // Model.Table.
            return mapper.Map(table, destTable) as Model.Table;
        }
    }
}
