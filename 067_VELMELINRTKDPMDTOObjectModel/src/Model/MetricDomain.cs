/*
 * Domain subclass that only adds the IMetricDomain interface, with no extra data.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class MetricDomain : Domain, IMetricDomain {
    }
}
