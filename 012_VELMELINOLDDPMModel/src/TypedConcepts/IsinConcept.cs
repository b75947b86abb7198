using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a Concept of Type ISIN code as a specialization of the Concept abstract class.
    /// </summary>
    [System.Serializable]
    public abstract class IsinConcept : Concept
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        protected IsinConcept() { }
    }
}
