/*
 * Member that is a metric, with a data type plus period and balance types that may be null.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Commons;

namespace VELMELIN.DPM.Model.Dictionary.Domains.Members;

public interface IMetric : IMember
{
	PeriodType? PeriodType { get; }
	BalanceType? BalanceType { get; }
	DataType DataType { get; }
}
