/*
 * Chooses how to turn a structure's context columns into a ContextSet. It sends the work to the
 * single-orientation extractor when all columns share one orientation, and to the many-orientation
 * extractor otherwise.
 */
using System.Linq;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class ContextExtractor : IContextExtractor
    {
        private readonly ISingleOrientationContextExtractor _singleOrientationContextExtractor;
        private readonly IManyOrientationContextExtractor _manyOrientationContextExtractor;


        public ContextExtractor(ISingleOrientationContextExtractor singleOrientationContextExtractor, IManyOrientationContextExtractor manyOrientationContextExtractor)
        {
            _singleOrientationContextExtractor = singleOrientationContextExtractor;
            _manyOrientationContextExtractor = manyOrientationContextExtractor;
        }

        public ContextSet Extract(IDdsStructure structure, IDdsRepository repository)
        {
            // For example, two Row columns take the single-orientation path. One Row plus one
            // Sheet column, or no context columns at all, go to the many-orientation extractor.
            if (structure.ContextColumns.Any() && structure.ContextColumns.GroupBy(cc => cc.Axis.AxisCode.Orientation).Count() == 1)
                return _singleOrientationContextExtractor.ExtractContextForOneOrientationOnly(structure, repository, structure.ContextColumns.First().Axis.AxisCode.Orientation);
            else
                return _manyOrientationContextExtractor.ExtractContextForManyOrientations(structure, repository);
        }
    }
}
