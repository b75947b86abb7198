/*
 * Builds a RandomizeDDSRepository around the same inner repository and frequency on each
 * GetRepository call; each result has its own countdown and Random, so the randomization pattern
 * is not shared between repositories.
 */
using VELMELIN.RTK.DDS.Repository.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Randomize
{
    public class RandomizeDDSRepositoryFabric : IDDSRepositoryFabric
    {
        private IDDSRepository _ddsRepository;
        private readonly int _frequency;

        public RandomizeDDSRepositoryFabric(IDDSRepository ddsRepository, int frequency)
        {
            _ddsRepository = ddsRepository;
            _frequency = frequency;
        }

        public IDDSRepository GetRepository(IReport report, IDDSStructure ddsStructure)
        {
            return new RandomizeDDSRepository(_ddsRepository, _frequency, ddsStructure);
        }
    }
}
