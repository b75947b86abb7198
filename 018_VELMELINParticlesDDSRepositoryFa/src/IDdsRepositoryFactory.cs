using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository.Factory
{
    /// <summary>
    /// Describes objects that manufacture DDS repository instances.
    /// </summary>
    public  interface IDdsRepositoryFactory
    {
        #region Methods
        /// <summary>
        /// Gets a new repository instance.
        /// </summary>
        /// <param name="report">The report to which this repository belongs.</param>
        /// <param name="ddsStructure">The format structure of data in the repository.</param>
        IDdsRepository GetRepository(IReport report, IDdsStructure ddsStructure);
        #endregion
    }
}
