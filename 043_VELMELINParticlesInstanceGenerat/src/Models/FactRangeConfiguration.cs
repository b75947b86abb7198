/*
 * Holds four value ranges, one each for decimal, integer, percentage and date facts, in a record
 * that is exposed through IRangesConfiguration.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.Particles.InstanceGenerator.Models;

#nullable enable

public record FactRangeConfiguration : IRangesConfiguration
{
    /// <summary>
    /// SetsRequiredMembers tells the compiler that this constructor assigns every required range,
    /// so callers need no object initializer.
    /// </summary>
    [SetsRequiredMembers]
    public FactRangeConfiguration(RangeValue decimalRange, RangeValue integerRange, RangeValue percentageRange, RangeValue dateRange) {
        DecimalRange = decimalRange;
        IntegerRange = integerRange;
        PercentageRange = percentageRange;
        DateRange = dateRange;
    }

    /// <summary>
    /// With this constructor, callers must set all four ranges in an object initializer or
    /// compilation fails.
    /// </summary>
    public FactRangeConfiguration() {
    }

    public required RangeValue DecimalRange { get; init; }
    public required RangeValue IntegerRange { get; init; }
    public required RangeValue PercentageRange { get; init; }
    public required RangeValue DateRange { get; init; }
}
