using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the Metric Category attached to a data sheet.
    /// </summary>
    [System.Serializable]
    public class MetricCategorisation : Concept, IExplicitDimensionalCategorisation
    {
        /// <summary>
        /// Property containing the refernce to the Dimension referenced by the category.
        /// </summary>
        public Dimension Dimension { get; }

        /// <summary>
        /// Property containing the IEnumerable of IDomainMembers containing all members QD in the formalized categorisation OCC(QD).
        /// </summary>
        public IEnumerable<IDomainMember> Members => new List<IDomainMember>();

        /// <summary>
        /// Property containing the reference to the Metric for which the Metric Categorisation is being provided.
        /// </summary>
        public IMetric Metric { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="Metric">Metric for which the Metric Categorisation is being provided.</param>
        public MetricCategorisation(IMetric Metric)
        {
            // Dimension is get-only and not set by this constructor, so it stays null for
            // categorisations built this way.
            this.Metric = Metric; 
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="metric">Metric for which the Metric Categorisation is being provided.</param>
        /// <param name="metricDimension">The Metric Dimension referenced by the categorisation.</param>
        public MetricCategorisation(IMetric metric, Dimension metricDimension)
        {
            // Use this constructor when the metric dimension must be known, since Dimension cannot
            // be set later.
            Metric = metric;
            Dimension = metricDimension;
        }

    }
}
