using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the Ordinate DPM concept.
    /// </summary>
    [System.Serializable]
    public class Ordinate : Concept, ITableComponent, ICellPosition
    {
        /// <summary>
        /// Property that returns a reference to the ClosedAxis object to which the Ordinate belongs to.
        /// </summary>
        public ClosedAxis Axis
        {
            // The setter is internal; ClosedAxis.Ordinates sets it so each ordinate points to its
            // owning axis.
            get => _axis;
            internal set
            {
                // The axis must not be null here, since its AxisType is read on the next line.
                _axis = value;
                AxisType = _axis.AxisType;
                // Children inherit the same axis and type; setting o.Axis recurses, so the whole
                // ordinate subtree is updated.
                if (ChildOrdinates != null)
                    foreach (Ordinate o in ChildOrdinates)
                    {
                        o.Axis = _axis;
                        o.AxisType = _axis.AxisType;
                    }
            }
        }

        /// <summary>
        /// Property that returns an IEnumerable<Ordinate> that can contain all child Ordinates in case the Ordinate is "isAbstract=True".
        /// </summary>
        public IEnumerable<Ordinate> ChildOrdinates { get; set; }

        /// <summary>
        /// Property (from the IDimensionalCategorisation interface) that returns an IEnumerable<IDimensionalCategorisation> containing all categorisations related to the Ordinate.
        /// </summary>
        public IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorizations { get; set; }

        /// <summary>
        /// Property that returns a boolean indicating whether the Ordinate can contain data or not.
        /// </summary>
        public bool isAbstract { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Ordinate()
        {
            // Both collections start empty, so the child loop in the Axis setter normally runs
            // without a null check failing.
            ChildOrdinates = new List<Ordinate>();
            DimensionalCategorizations = new List<IExplicitDimensionalCategorisation>();
        }

        IEnumerable<IDimensionalCategorisation> Interfaces.ITableComponent.DimensionalCategorizations => DimensionalCategorizations;
        IEnumerable<IDimensionalCategorisation> Interfaces.ICellPosition.DimensionalCategorizations => DimensionalCategorizations;

        /// <summary>
        /// Set only through the Axis property, which keeps AxisType in step with the axis.
        /// </summary>
        private ClosedAxis _axis;

        /// <summary>
        /// Property that contains the Remittance Code of the Ordinate, taken from the ExternalCodes dictionary for the RC key.
        /// </summary>
        public string rcCode => ExternalCodes.ContainsKey("RC") ? ExternalCodes["RC"] : null;

        /// <summary>
        /// Property that contains the AxisType of the Axis to which the Ordinate belongs.
        /// </summary>
        public Enums.Axes AxisType { get ; set ; }
    }
}
