/*
 * Contract for getting, by module ID, the order number assigned to each table group of that
 * module.
 */
using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups
{
    public interface IModuleTableGroupOrdersExtractor
    {
        IReadOnlyDictionary<ITableGroup, int> GetMappedObject(int moduleId);
    }
}
