/*
 * Declares report generation from separate arguments instead of one bundled input object. These
 * arguments match every IReportGenerationInput property except TableMultiplicator.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public interface ISampleReportGenerator
    {
        /// <summary>
        /// Omitted trailing arguments default to 5 open table rows and 0.0.
        /// </summary>
        IReport GenerateSampleReport(
            string reportName,
            ModuleCode moduleCode,
            IEntityIdentifier entityIdentifier,
            ICurrency currency,
            IRangesConfiguration rangesConfiguration,
            int openTableRows = 5,
            double emptinessProbability = 0.0
        );
    }
}
