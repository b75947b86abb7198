using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the concept of Dictionary. Contains all TypedDomains and ExplicitDomains. It is inherited from the ModelObject abstract class.
    /// </summary>
    [System.Serializable]
    public class Dictionary : ModelObject
    {
        /// <summary>
        /// Property that contains a reference to the MetricDomain.
        /// </summary>
        public MetricDomain MetricDomain { get; set; }

        /// <summary>
        /// Property that contains an enumeration of ExplicitDomains.
        /// </summary>
        public IEnumerable<ExplicitDomain> ExplicitDomains { get; set; }

        /// <summary>
        /// Property that contains an enumeration of TypedDomains.
        /// </summary>
        public IEnumerable<ITypedDomain> TypedDomains { get; set; }

        /// <summary>
        /// Property that contains an enumeration of Dimensions.
        /// </summary>
        public IEnumerable<Dimension> Dimensions { get; set; }

        /// <summary>
        /// Property that contains an enumeration of entity Owners.
        /// </summary>
        public IEnumerable<Owner> Owners { get; set; }

        /// <summary>
        /// Constructor method of the class.
        /// </summary>
        public Dictionary()
        {
            // All four collections start empty; MetricDomain is not created and stays null until
            // assigned.
            ExplicitDomains = new List<ExplicitDomain>();
            TypedDomains = new List<ITypedDomain>();
            Dimensions = new List<Dimension>();
            Owners = new List<Owner>();
        }

        /// <summary>
        /// Pseudo-property that allow to retrieve all types of Domain ExplicitDomain, TypedDomain and MetricDomain.
        /// </summary>
        public IEnumerable<IDomain> Domains
        {
            get
            {
                // Builds a new list on each call, explicit domains first, then typed domains, then
                // the metric domain last; the result is a copy.
                List<IDomain> d = new List<IDomain>();
                d.AddRange(ExplicitDomains);
                d.AddRange(TypedDomains);
                d.Add(MetricDomain);
                return d;
            }
            set
            {
                // Splits the given domains by exact runtime type: null entries and the metric
                // domain are skipped, only objects whose type is exactly ExplicitDomain go to
                // ExplicitDomains, everything else is cast to ITypedDomain.
                List<ExplicitDomain> explicitDomains = new List<ExplicitDomain>();
                List<ITypedDomain> typedDomains = new List<ITypedDomain>();

                foreach (IDomain domain in value)
                    if (domain == null || domain is MetricDomain) continue;
                    else if (domain.GetType() == typeof(ExplicitDomain)) explicitDomains.Add((ExplicitDomain)domain);
                    else typedDomains.Add((ITypedDomain)domain);
                // Both lists are replaced as a whole; MetricDomain is not changed by this setter.
                ExplicitDomains = explicitDomains;
                TypedDomains = typedDomains;
            }
        }

        /// <summary>
        /// Pseudo-property that returns an enumeration of domains  given in IDomain containing all ExplicitDomains and TypedDomains.
        /// </summary>
        public IEnumerable<IDomain> ExplicitTypedDomains
        {
            get
            {
                // Like Domains but without the metric domain; a new list is built on each call.
                List<IDomain> d = new List<IDomain>();
                d.AddRange(ExplicitDomains);
                d.AddRange(TypedDomains);
                return d;
            }
        }

    }
}
