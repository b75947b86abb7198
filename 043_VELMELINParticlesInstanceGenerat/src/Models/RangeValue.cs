/*
 * Holds a minimum and maximum as untyped objects, so the same record serves each range in
 * FactRangeConfiguration.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.Particles.InstanceGenerator.Models;

#nullable enable

public record RangeValue : IRangeValues
{
    [SetsRequiredMembers]
    public RangeValue(object minimumValue, object maximumValue) {
        MinimumValue = minimumValue;
        MaximumValue = maximumValue;
    }

    public RangeValue() {
    }

    /// <summary>
    /// Nothing checks that the minimum is below the maximum or that both bounds share a type;
    /// equality uses each object's own Equals.
    /// </summary>
    public required object MinimumValue { get; init; }
    public required object MaximumValue { get; init; }
}
