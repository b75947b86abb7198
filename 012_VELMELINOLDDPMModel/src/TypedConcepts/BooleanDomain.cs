using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a typed domain for concepts of Type boolean as a concrete specialization of BooleanConcept class and implements the ITypedDomain interface.
    /// </summary>
    [System.Serializable]
    public class BooleanDomain : BooleanConcept, ITypedDomain
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public BooleanDomain() { }
    }
}
