/*
 * Categorisation kind for a metric that adds nothing to its base; ClosedHeaderElement keeps at
 * most one of these.
 */
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class MetricCategorisation : ClosedHeaderElementCategorisation
    {
        public MetricCategorisation()
        { }
    }
}
