/*
 * Abstract Concept base for LeiDomain and LeiMetric; it adds no members.
 */
namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    [System.Serializable]
    public abstract class LeiConcept : Concept
    {
        protected LeiConcept() { }
    }
}
