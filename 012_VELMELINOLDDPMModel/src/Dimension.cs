using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Abstract base class from which the ExplicitDimension and TypedDimension classes derive. It inherits its abstract classes and properties from the Concepts class.
    /// </summary>
    [System.Serializable]
    public abstract class Dimension : Concept
    {

        /// <summary>
        /// Property that contains a reference to a Domain. It is IDomain since axis dimensions may be either of class ExplicitDomain or TypedDomain.
        /// </summary>
        public IDomain Domain { get; set; }

        /// <summary>
        /// Method that implements the constructor of the class.
        /// </summary>
        public Dimension() { }



    }
}
