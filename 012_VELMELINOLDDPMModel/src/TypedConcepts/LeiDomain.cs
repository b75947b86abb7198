/*
 * Lei typed domain: a LeiConcept exposed through the ITypedDomain interface.
 */
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    [System.Serializable]
    public class LeiDomain : LeiConcept, ITypedDomain
    {
        public LeiDomain() { }
    }
}
