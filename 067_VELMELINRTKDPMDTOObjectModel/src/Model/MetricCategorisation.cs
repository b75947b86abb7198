/*
 * Explicit dimensional categorisation subclass that only adds the IMetricCategorisation interface,
 * with no data.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class MetricCategorisation : ExplicitDimensionalCategorisation, IMetricCategorisation {
    }
}
