/*
 * Gathers the settings of one report generation request into a single read-only record exposed as
 * IReportGenerationInput: the report name, currency, fact ranges, open-table row count, module,
 * emptiness probability, per-table multipliers and entity identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.InstanceGenerator.Models;

#nullable enable

public record ReportGenerationInput : IReportGenerationInput
{
    /// <summary>
    /// Stores each argument as given, without validation or copying, so a lazily evaluated or
    /// mutable tableMultiplicator sequence is only read when it is later enumerated.
    /// </summary>
    public ReportGenerationInput(string reportName, ICurrency currency, IRangesConfiguration factRangesConfiguration, int openTableRows, ModuleCode moduleCode, double emptinessProbability, IEnumerable<KeyValuePair<TableCode, int>> tableMultiplicator, IEntityIdentifier entityIdentifier) {
        ReportName = reportName;
        Currency = currency;
        FactRangesConfiguration = factRangesConfiguration;
        OpenTableRows = openTableRows;
        ModuleCode = moduleCode;
        EmptinessProbability = emptinessProbability;
        TableMultiplicator = tableMultiplicator;
        EntityIdentifier = entityIdentifier;
    }

    public ModuleCode ModuleCode {
        get;
    }
    public ICurrency Currency { get; }
    public double EmptinessProbability { get; }
    /// <summary>
    /// Because this is a sequence of pairs rather than a dictionary, duplicate table codes are
    /// kept, and record equality compares the sequence by reference, not by contents.
    /// </summary>
    public IEnumerable<KeyValuePair<TableCode, int>> TableMultiplicator { get; }
    public IRangesConfiguration FactRangesConfiguration { get; }
    public int OpenTableRows { get; }
    public string ReportName { get; }
    public IEntityIdentifier EntityIdentifier { get; }
}
