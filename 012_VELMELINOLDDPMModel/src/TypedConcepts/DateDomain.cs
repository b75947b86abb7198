using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a typed domain for concepts of Type DateTime as a concrete specialization of DateConcept class and implements the ITypedDomain interface.
    /// </summary>
    [System.Serializable]
    public class DateDomain : DateConcept, ITypedDomain
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public DateDomain() { }
    }
}
