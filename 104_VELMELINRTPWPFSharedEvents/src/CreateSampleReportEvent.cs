/*
 * Defines an orchestration event that wraps a read-only configuration for generating a sample
 * report, along with the interfaces that describe that configuration. The configuration holds a
 * module ID, report name, currency, entity identifier, database path, emptiness probability, table
 * multiplicator pairs, open table row count, and value ranges for decimal, integer, percentage and
 * date facts.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.Settings.Models;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class CreateSampleReportEvent : IOrchestrationEvent
    {
        public CreateSampleReportEvent(IReportGenerationConfiguration reportGenerationConfiguration)
        {
            this.ReportGenerationConfiguration = reportGenerationConfiguration;
        }

        public IReportGenerationConfiguration ReportGenerationConfiguration { get; }
        /// <summary>
        /// Fixed at false for every instance.
        /// </summary>
        public bool IgnoreAbort => false;
    }

    public interface IReportGenerationConfiguration
    {
        int ModuleID { get; }
        string ReportName { get; }
        string Currency { get; }
        IEntityIdentifier EntityIdentifier { get; }
        string SQLiteDatabasePath { get; }
        double EmptinessProbability { get; }
        /// <summary>
        /// A sequence rather than a dictionary, so the same string key may appear more than once.
        /// </summary>
        IEnumerable<KeyValuePair<string, int>> TableMultiplicator { get; }
        int OpenTableRows { get; }
        IRangesConfiguration FactRangesConfiguration { get; }
    }

    public interface IRangesConfiguration
    {
        IRangeValues DecimalRange { get; }
        IRangeValues IntegerRange { get; }
        IRangeValues PercentageRange { get; }
        IRangeValues DateRange { get; }
    }

    public interface IRangeValues
    {
        /// <summary>
        /// Typed as object, so callers must cast each bound to the type that fits its range kind;
        /// nothing here checks that the minimum is not above the maximum.
        /// </summary>
        object MinimumValue { get; }
        object MaximumValue { get; }
    }
}
