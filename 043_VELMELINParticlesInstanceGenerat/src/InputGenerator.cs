/*
 * Builds the input for a report generation run, filling defaults for missing arguments, and lists
 * each open table of the module with the same row count.
 */
using System;
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator;

public class InputGenerator : GeneratorBase, IInputGenerator
{
    private readonly ICurrencyRepository _currencyRepository;

    public InputGenerator(ITableRepository tableRepository, IAxisRepository axisRepository, ICurrencyRepository currencyRepository)
        : base(tableRepository, axisRepository)
    {
        _currencyRepository = currencyRepository;
    }

    /// <summary>
    /// Every open table gets openTableRows rows; tables without an open axis are not listed.
    /// </summary>
    public IReportGenerationInput GenerateInput(string reportName, ModuleCode moduleCode, IEntityIdentifier entityIdentifier, ICurrency currency, IRangesConfiguration rangesConfiguration, int openTableRows = 5, double emptinessProbability = 0)
    {
        var openTables = GetOpenTables(moduleCode);
        var tableConfigurations = new List<KeyValuePair<TableCode, int>>();
        foreach (var openTable in openTables)
            tableConfigurations.Add(new KeyValuePair<TableCode, int>(openTable.TableCode, openTableRows));

        // A null currency falls back to the repository's currency with ISO code EUR.
        if (currency == null)
            currency = _currencyRepository.GetByISOCode("EUR");
        // A null ranges configuration is replaced by defaults: decimals and integers within
        // -100000 to 100000, percentages within -1000 to 1000, and dates within the range given
        // below.
        if (rangesConfiguration == null)
            rangesConfiguration = new FactRangeConfiguration()
                                  {
                                      DecimalRange = new RangeValue(-100000d, 100000d),
                                      IntegerRange = new RangeValue(-100000, 100000),
                                      PercentageRange = new RangeValue(-1000, 1000),
                                      DateRange = new RangeValue(new DateOnly(1990, 1, 1), new DateOnly(2050, 1, 1))
                                  };

        return new ReportGenerationInput(reportName, currency, rangesConfiguration, openTableRows, moduleCode, emptinessProbability, tableConfigurations, entityIdentifier);
    }
}
