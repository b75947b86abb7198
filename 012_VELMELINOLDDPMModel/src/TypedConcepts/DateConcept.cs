using VELMELIN.OLDDPM.Model.Interfaces;
using System;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a Concept of Type DateTime as a concrete specialization of the Concept abstract class.
    /// </summary>
    [System.Serializable]
    public abstract class DateConcept : Concept
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        protected DateConcept() { }
    }
}
