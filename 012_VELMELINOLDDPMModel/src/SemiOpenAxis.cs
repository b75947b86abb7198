using VELMELIN.OLDDPM.Model.Interfaces; 
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Semi-Open Axis DPM concept. It is inherited from the Axis.cs class.
    /// </summary>
    [System.Serializable]
    public class SemiOpenAxis : Axis, ITableComponent, ICellPosition
    {
        /// <summary>
        /// Property containing a reference to an IEnumerable<SemiOpenCategorisation> object containing all the dimensional categorizations related to the SemiOpenAxis.
        /// </summary>
        public IEnumerable<SemiOpenCategorisation> DimensionalCategorizations { get; set; }

        /// <summary>
        /// Property containing a boolean indicating whether the member or the hierarchy (in case the HierarchyNode property is null) to which the Semi-Open Axis belongs has to be included or excluded.
        /// </summary>
        public bool isMemberIncluded { get; set; }

        /// <summary>
        /// Property containing a reference to the Hierarchy to which the Semi-Open Axis belongs.
        /// </summary>
        public Hierarchy Hierarchy { get; set; }
        /// <summary>
        /// Property containing a reference to the HierarchyNode to which the Semi-Open Axis belongs.
        /// </summary>
        public HierarchyNode HierarchyNode { get; set; }

        /// <summary>
        /// Pseudo-property that returns a reference to the parent domain of the Hierarchy to which the Semi-Open Axis belongs.
        /// </summary>
        public ExplicitDomain Domain => (ExplicitDomain)Hierarchy.Domain;

        /// <summary>
        /// Pseudo-property that returns a reference to the parent member of the HierarchyNode to which the Semi-Open Axis belongs.
        /// </summary>
        public ExplicitMember Member => HierarchyNode == null ? null : (ExplicitMember)HierarchyNode.Member;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public SemiOpenAxis()
        {
            // Starts empty; Hierarchy and HierarchyNode stay null until assigned.
            DimensionalCategorizations = new List<SemiOpenCategorisation>();
        }

        /// <summary>
        /// Domain casts Hierarchy.Domain to ExplicitDomain, so Hierarchy must be set and hold an
        /// ExplicitDomain before Domain is read.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ITableComponent.DimensionalCategorizations => DimensionalCategorizations;

        /// <summary>
        /// Member returns null when HierarchyNode is null; otherwise the node's member must be an
        /// ExplicitMember or the cast throws.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ICellPosition.DimensionalCategorizations => DimensionalCategorizations;
    }
}
