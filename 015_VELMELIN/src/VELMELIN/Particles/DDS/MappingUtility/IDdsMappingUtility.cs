/*
 * Declares the contract for mapping a report's DDS structures to report-bound repositories.
 */
namespace VELMELIN.Particles.DDS.MappingUtility;

using DDS.Repository;
using DDS.Structure;

using JetBrains.Annotations;

using ReportRepository;

[PublicAPI]
public interface IDdsMappingUtility
{
    IReadOnlyDictionary<IDdsStructure, IDdsRepository> GetDdsMapping(IReport report);
}
