using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a Concept of Type boolean as a concrete specialization of the Concept abstract class.
    /// </summary>
    [System.Serializable]
    public abstract class BooleanConcept : Concept
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        protected BooleanConcept() { }
    }
}
