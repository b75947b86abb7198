using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

/// <summary>
/// A <see cref="Member"/>is a member of an <see cref="Domain"/> and has a specific semantic. A <see cref="Member"/> can be categorized in a <see cref="Dimensions.Dimension"/> or a <see cref="Domain"/>.
/// </summary>
public interface IMetric : IMember
{    
    /// <summary>
    /// Determines the time period that a metric represents.
    /// </summary>
    PeriodType? PeriodType { get; }

    /// <summary>
    /// Determines the balance type of a monetary metric.
    /// </summary>
    BalanceType? BalanceType { get; }

    /// <summary>
    /// Different types of possible metric.
    /// </summary>
    Commons.DataType DataType { get; }
}
