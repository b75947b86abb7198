/*
 * Reporting side of the model, listing its frameworks.
 */
using VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.Model;

public interface IReportingRequirements
{
	IEnumerable<IFramework> Frameworks { get; }
}
