/*
 * Converts a model table into an immutable transfer object that refers to its axes and cells only
 * by code, together with its filing indicator code. The model-based constructor makes one AxisCode
 * per table component and one TableCellCode per cell, each qualified by the table, taxonomy and
 * framework, then hands them to the explicit constructor, which stores them as sets.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting.Tables;
using R = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public sealed class Table
        : CodedConcept<TableCode>, ITable
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'Table'.
        /// </summary>
        public Table(M::ITable table,
                     R::ITaxonomy taxonomy,
                     R::IFramework framework)
            : this(new TableCode(table, taxonomy, framework), // TableCode
                   from x in table.TableComponents select new AxisCode(x, table, taxonomy, framework), // AxisCodes
                   table.FilingIndicatorCode, // FilingIndicatorCode
                   from x in table.Cells select new TableCellCode(x, table, taxonomy, framework), // CellCodes
                   table) { }
            
        /// <summary>
        /// Constructs an instance of an 'Table'.
        /// </summary>
        public Table(TableCode tableCode,
                     IEnumerable<AxisCode> axisCodes,
                     string filingIndicatorCode,
                     IEnumerable<TableCellCode> cellCodes,
                     M::ITable table)
            : base(tableCode, table)
        {
            // The axis and cell queries run here; repeated codes keep one entry and the source
            // order is not kept.
            AxisCodes = axisCodes.ToImmutableHashSet();
            // Copied as given; null stays null.
            FilingIndicatorCode = filingIndicatorCode;
            CellCodes = cellCodes.ToImmutableHashSet();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<AxisCode> AxisCodes { get; }

        public IEnumerable<TableCellCode> CellCodes { get; }

        public string FilingIndicatorCode { get; }

        public TableCode TableCode { get => StronglyTypedCode; }

        #endregion Properties

    }
}
