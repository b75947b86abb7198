using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a typed domain for concepts of Type ISIN code as a concrete specialization of IsinConcept class and implements the ITypedDomain interface.
    /// </summary>
    [System.Serializable]
    public class IsinDomain : IsinConcept, ITypedDomain
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public IsinDomain() { }
    }
}
