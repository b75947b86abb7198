/*
 * Table cell coded by CellCode, with its ordinates, a metric, shaded and multi-currency flags, and
 * extra properties.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Reporting.Tables;

public interface ICell : ICodeProvider<CellCode>
	, IExternalPropertiesProvider
{
	bool IsShaded { get; }
	IEnumerable<IOrdinate> Ordinates { get; }
	IMetric Metric { get; }
	bool IsMultiCurrency { get; }
}
