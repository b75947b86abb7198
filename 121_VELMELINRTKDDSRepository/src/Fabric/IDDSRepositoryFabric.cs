using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.Repository.Fabric
{
    /// <summary>
    /// Gives the repository holding one report's rows of one table.
    /// </summary>
    public interface IDDSRepositoryFabric
    {
        IDDSRepository GetRepository(IReport report, IDDSStructure ddsStructure);
    }
}
