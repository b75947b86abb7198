/*
 * Converts a model table cell into an immutable transfer object that carries two flags, the cell's
 * raw code, a table-qualified code and the codes of the ordinates that locate it. Unlike the other
 * reporting types it does not derive from CodedConcept, so it exposes its identity through Code
 * itself.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using System.Collections.Generic;
using System.Collections.Immutable;
using C = VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public sealed class Cell
        : ICell
    {
        #region Constructors

        /// <summary>
        /// Each ordinate's code needs its axis, looked up in <paramref name="ordinateAxes"/>.
        /// </summary>
        public Cell(VELMELIN.DPM.Model.Reporting.Tables.ICell cell,
                    IReadOnlyDictionary<VELMELIN.DPM.Model.Reporting.Tables.IOrdinate, VELMELIN.DPM.Model.Reporting.Tables.IAxis> ordinateAxes,
                    VELMELIN.DPM.Model.Reporting.Tables.ITable table,
                    VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy,
                    VELMELIN.DPM.Model.Reporting.IFramework framework)
            : this(cell.IsShaded,
                   cell.Ordinates.Select(x => new OrdinateCode(x, ordinateAxes[x], table, taxonomy, framework)),
                   cell.Code,
                   new TableCellCode(cell, table, taxonomy, framework),
                   cell.Metric == null ? null : new MemberCode(cell.Metric),
                   cell.IsMultiCurrency) { }

        /// <summary>
        /// Constructs an instance of an 'Cell'.
        /// </summary>
        public Cell(bool isShaded,
                    IEnumerable<OrdinateCode> ordinateCodes,
                    C::CellCode cellCode,
                    TableCellCode tableCellCode,
                    MemberCode? metricCode,
                    bool isMultiCurrency)
        {
            IsShaded = isShaded;
            // Running the ordinate projection here performs each lookup in ordinateAxes; an
            // ordinate missing from that dictionary makes the indexer throw, and the cell is not
            // built.
            OrdinateCodes = ordinateCodes.ToImmutableHashSet();
            CellCode = cellCode;
            TableCellCode = tableCellCode;
            // Null when the model cell has no metric, since the model-based constructor builds a
            // MemberCode only for a non-null metric.
            MetricCode= metricCode;
            IsMultiCurrency = isMultiCurrency;
        }

        #endregion Constructors

        #region Properties

        public bool IsShaded { get; }

        public IEnumerable<OrdinateCode> OrdinateCodes { get; }

        public C::CellCode CellCode { get; }

        public TableCellCode TableCellCode { get; }

        public MemberCode? MetricCode { get; }

        public bool IsMultiCurrency { get; }

        /// <summary>
        /// Identity is the TableCellCode, built with the table, taxonomy and framework, rather than
        /// the raw CellCode.
        /// </summary>
        public IDTOCode Code { get => TableCellCode; }

        #endregion Properties

    }
}
