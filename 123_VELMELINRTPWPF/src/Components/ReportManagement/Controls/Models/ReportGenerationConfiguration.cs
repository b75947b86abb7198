using System.Collections.Generic;
using VELMELIN.RTP.Settings.Models;
using VELMELIN.RTP.WPF.SharedEvents;

namespace VELMELIN.RTP.WPF.Components.ReportManagement.Controls.Models
{
    /// <summary>
    /// What the sample report generator is asked for: the report's module, name, currency and
    /// entity, how many lines each open table gets, how likely a fact is left empty, and the ranges
    /// the facts are drawn from.
    /// </summary>
    public class ReportGenerationConfiguration : IReportGenerationConfiguration
    {
        public int ModuleID { get; init; }
        public string ReportName { get; init; }
        public string Currency { get; init; }
        public IEntityIdentifier EntityIdentifier { get; init; }
        public string SQLiteDatabasePath { get; init; }
        public double EmptinessProbability { get; init; }
        public IEnumerable<KeyValuePair<string, int>> TableMultiplicator { get; init; } = new List<KeyValuePair<string, int>>();
        public int OpenTableRows { get; init; }
        public IRangesConfiguration FactRangesConfiguration { get; init; }
    }

    public class RangesConfiguration : IRangesConfiguration
    {
        public IRangeValues DecimalRange { get; init; }
        public IRangeValues IntegerRange { get; init; }
        public IRangeValues PercentageRange { get; init; }
        public IRangeValues DateRange { get; init; }
    }

    public class RangeValues : IRangeValues
    {
        public RangeValues(object minimumValue, object maximumValue)
        {
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
        }

        public object MinimumValue { get; }
        public object MaximumValue { get; }
    }
}
