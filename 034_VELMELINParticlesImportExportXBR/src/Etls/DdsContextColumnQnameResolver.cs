/*
 * Maps a DDS context column to the QName of the dimension behind its axis and caches one QName per
 * column. A semi-open axis resolves through its explicit dimension code, and an open axis resolves
 * through its typed dimension code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public sealed class DdsContextColumnQnameResolver : IDdsContextColumnQnameResolver
    {
        #region Fields

        private readonly IDimensionRepository _dimensionRepository;
        private readonly Dictionary<IDdsContextColumn, QName> _cache;

        #endregion

        #region Constructors

        public DdsContextColumnQnameResolver(IDimensionRepository dimensionRepository)
        {
            _dimensionRepository = dimensionRepository;
            _cache = new Dictionary<IDdsContextColumn, QName>();
        }

        #endregion

        #region IDdsContextColumnQnameResolver implementation

        public QName ResolveQName(IDdsContextColumn ddsContextColumn)
        {
            if (!_cache.ContainsKey(ddsContextColumn))
            {
                // The semi-open check runs first, so an axis matching both interfaces resolves as
                // semi-open. A column whose axis is neither gets no entry, and the indexer below
                // then throws KeyNotFoundException.
                if (ddsContextColumn.Axis is ISemiOpenAxis semiOpenAxis)
                    _cache.Add(ddsContextColumn, _dimensionRepository.GetByCode(semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode).QName);
                else if (ddsContextColumn.Axis is IOpenAxis openAxis)
                    _cache.Add(ddsContextColumn, _dimensionRepository.GetByCode(openAxis.TypedCategorisation.TypedDimensionCode).QName);
            }

            return _cache[ddsContextColumn];
        }

        #endregion
    }
}
