/*
 * Metric hierarchy concept keyed by a plain Code, adding nothing to its base.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class MetricHierarchy : Concept<Codes.Code>, DTO.Model.IMetricHierarchy
    {
    }
}
