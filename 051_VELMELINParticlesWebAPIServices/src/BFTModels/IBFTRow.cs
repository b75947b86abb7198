/*
 * Describes one reported value: the value with its scheme and identifier, its date and the date
 * split into quarter, year, month and day, table, row, column, page, report and module codes, a
 * unit and optional decimals, plus dimension concept pairs and two integer-keyed label
 * dictionaries.
 */
using System;
using System.Collections.Generic;

namespace VELMELIN.Particles.WebAPI.Services.BFTModels
{
    public interface IBFTRow
    {
        string Scheme { get; }

        string Identifier { get; }

        object Value { get; }

        DateTime Date { get; }

        int Quarter { get; }

        int Year { get; }

        int Month { get; }

        int Day { get; }

        string TableGroup { get; }

        string TableName { get; }

        string TableCode { get; }

        string RowCode { get; }

        string ColumnCode { get; }

        string PageCode { get; }

        string ReportName { get; }

        string ModuleLabel { get; }

        string ModuleCode { get; }

        string Unit { get; }

        int? Decimal { get; }

        IEnumerable<KeyValuePair<IDimensionConcept, object>> DimensionConcepts { get; }

        IReadOnlyDictionary<int, string> YLevel { get; }

        IReadOnlyDictionary<int, string> XLevel { get; }
    }
}
