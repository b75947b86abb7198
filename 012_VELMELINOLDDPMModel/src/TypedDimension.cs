using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the TypedDimension concept.
    /// </summary>
    [System.Serializable]
    public class TypedDimension : Dimension
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public TypedDimension() { }
    }
}
