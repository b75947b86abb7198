/*
 * Produces a complete sample report in two steps. It first asks the input generator to turn the
 * caller's parameters into a generation input. It then passes that input to the instance
 * generator, which builds, fills and persists the report.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.InstanceGenerator.Models;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.InstanceGenerator
{
    public class SampleReportGenerator : ISampleReportGenerator
    {
        private readonly IInputGenerator _inputGenerator;
        private readonly ISampleInstanceGenerator _sampleInstanceGenerator;

        public SampleReportGenerator(IInputGenerator inputGenerator, ISampleInstanceGenerator sampleInstanceGenerator)
        {
            _inputGenerator = inputGenerator;
            _sampleInstanceGenerator = sampleInstanceGenerator;
        }

        public IReport GenerateSampleReport(string reportName, ModuleCode moduleCode, IEntityIdentifier entityIdentifier, ICurrency currency, IRangesConfiguration rangesConfiguration, int openTableRows = 5, double emptinessProbability = 0)
        {
            // The defaults of five open table rows and zero emptiness probability pass through
            // unchanged, unless the caller overrides them.
            var input = _inputGenerator.GenerateInput(reportName, moduleCode, entityIdentifier, currency, rangesConfiguration, openTableRows, emptinessProbability);
            return _sampleInstanceGenerator.GenerateSampleInstance(input);
        }
    }
}
