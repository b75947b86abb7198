/*
 * Declares a single entry point that turns one bundled IReportGenerationInput into an IReport.
 */
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public interface ISampleInstanceGenerator
    {
        IReport GenerateSampleInstance(IReportGenerationInput input);
    }
}
