using VELMELIN.Commons;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

/// <summary>
/// Corresponds to a metric.
/// </summary>
public class Metric : Member, IMetric
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Metric" /> class using the specified parameters.
    /// </summary>
    protected Metric(IMetric metric) : this(metric.PeriodType, metric.BalanceType, metric.DataType, metric)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Metric" /> class using the specified parameters.
    /// </summary>
    public Metric(PeriodType? periodType, BalanceType? balanceType, DataType dataType, IMember member) : base(member, () =>
    {
        // Reads the wrapped member's domain lazily, so a metric made from a member whose domain is
        // still being built resolves it only when first asked.
        return member.Domain;
    })
    {
        // The copy constructor reaches this constructor with the source metric as the member, so a
        // copy shares its domain lookup and keeps these three values.
        PeriodType = periodType;
        BalanceType = balanceType;
        DataType = dataType;
    }

    /// <inheritdoc />
    public PeriodType? PeriodType { get; }

    /// <inheritdoc />
    public BalanceType? BalanceType { get; }

    /// <inheritdoc />
    public DataType DataType { get; }
}
