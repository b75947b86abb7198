using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a typed domain for concepts of Type decimal as a concrete specialization of DecimalConcept class and implements the ITypedDomain interface.
    /// </summary>
    [System.Serializable]
    public class DecimalDomain : DecimalConcept, ITypedDomain
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public DecimalDomain() { }
    }
}
