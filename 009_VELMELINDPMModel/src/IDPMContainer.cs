/*
 * Root of the model, holding the dictionary and the reporting requirements together.
 */
namespace VELMELIN.DPM.Model;

public interface IDPMContainer
{
	IDictionary Dictionary { get; }
	IReportingRequirements ReportingRequirements { get; }
}
