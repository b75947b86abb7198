/*
 * Lets a concept report the hash code of its parent.
 */
namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IChildConcept
    {
        int GetParentHashCode();
    }
}
