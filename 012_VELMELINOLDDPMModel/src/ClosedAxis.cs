using VELMELIN.OLDDPM.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the Closed Axis DPM concept.
    /// </summary>
    [System.Serializable]
    public class ClosedAxis : Axis, ITableComponent, ICellPosition
    {
        /// <summary>
        /// Backing list for Ordinates; only the Ordinates setter replaces it, so every ordinate
        /// stored here has had its Axis set to this axis.
        /// </summary>
        private IEnumerable<Ordinate> _ordinates;

        /// <summary>
        /// Property of IEnumerable<IExplicitDimensionalCategorisation> with the categorizations inherent to the axis.
        /// </summary>
        public IEnumerable<IExplicitDimensionalCategorisation> DimensionalCategorizations { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ClosedAxis()
        {
            // Both collections start empty so the getters and the interface projections never see
            // null on a new axis.
            DimensionalCategorizations = new List<IExplicitDimensionalCategorisation>();
            _ordinates = new List<Ordinate>();
        }

        /// <summary>
        /// Property that from IEnumerable<IDimensionalCategorisation> returns the value of DimensionalCategorizations.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ITableComponent.DimensionalCategorizations => DimensionalCategorizations;

        /// <summary>
        /// Property that from IEnumerable<IDimensionalCategorisation> returns the value of DimensionalCategorizations.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ICellPosition.DimensionalCategorizations => DimensionalCategorizations;


        /// <summary>
        /// Property containing an IEnumerable<Ordinate> for all Ordinates inherent to the ClosedAxis. When setting the value of the property the Axis property is set for every Ordinate in the IEnumerable<Ordinates> collection.
        /// </summary>
        public IEnumerable<Ordinate> Ordinates
        {
            // The getter copies into a fresh read-only list, so callers cannot add or remove
            // ordinates and must assign a whole new collection through the setter.
            get => _ordinates.ToList().AsReadOnly();
            set
            {
                // Each ordinate is linked back to this axis before the collection is stored;
                // Ordinate.Axis also pushes the axis and its type down to child ordinates.
                List<Ordinate> list = value.ToList();
                foreach (Ordinate o in list) o.Axis = this;
                _ordinates = list;
            }
        }
    }
}
