using VELMELIN.OLDDPM.Model.Interfaces;
using System.Collections.Generic;


namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the OpenAxis DPM concept. It is inherited from the Axis.cs class. 
    /// </summary>
    [System.Serializable]
    public class OpenAxis : Axis, ITableComponent, ICellPosition
    {
        /// <summary>
        /// Property containing a reference to the IEnumerable<TypedCategorisation> containing all TypedCategorizations related to the OpenAxis.
        /// </summary>
        public IEnumerable<TypedCategorisation> DimensionalCategorizations { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public OpenAxis()
        {
            // Starts empty; the explicit interface members below expose the same list as
            // IDimensionalCategorisation.
            DimensionalCategorizations = new List<TypedCategorisation>();
        }

        /// <summary>
        /// Property from the ITableComponent interface.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ITableComponent.DimensionalCategorizations => DimensionalCategorizations;

        /// <summary>
        /// Property from the ICellPosition interface.
        /// </summary>
        IEnumerable<IDimensionalCategorisation> Interfaces.ICellPosition.DimensionalCategorizations => DimensionalCategorizations;
    }
}
