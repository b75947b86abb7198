/*
 * Serves the dictionary's dimensions as DTOs from DimensionMapper, mapping them all on the first
 * GetAll call and keeping that read-only list for every later call; GetByCode searches the same
 * cached list.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class DimensionRepository : RepositoryBase, IDimensionRepository
    {
        private DimensionMapper mapper = new DimensionMapper();

        public DimensionRepository(DataModelContainer dataModelContainer) : base(dataModelContainer)
        {

        }
        IReadOnlyCollection<IDimension> allDimensions = null;

        public IReadOnlyCollection<IDimension> GetAll()
        {
            if (allDimensions != null) return allDimensions;

            var dimensions = new List<IDimension>();
            // The foreach casts each entry to the model Dimension type, so an entry of another
            // type would throw InvalidCastException.
            foreach (OLDDPM.Model.Dimension dimension in ModelContainer.Dictionary.Dimensions)
                dimensions.Add(mapper.Map(dimension));

            allDimensions = dimensions.AsReadOnly();
            return allDimensions;

        }

        public IDimension GetByCode(Code code)
        {
            // Null from SingleOrDefault becomes DimensionNotFound; two entries with an equal code
            // would throw InvalidOperationException instead.
            var dimension = GetAll().SingleOrDefault(x => x.Code == code);

            if (dimension == null)
                throw new DimensionNotFound();

            return dimension;
        }
    }
}
