/*
 * Declares how a report generation input is assembled from report identity, module, entity,
 * currency and value ranges; by default there are five open table rows and an emptiness
 * probability of zero.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public interface IInputGenerator
    {
        IReportGenerationInput GenerateInput(string reportName, ModuleCode moduleCode, IEntityIdentifier entityIdentifier, ICurrency currency, IRangesConfiguration rangesConfiguration, int openTableRows = 5, double emptinessProbability = 0);
    }
}
