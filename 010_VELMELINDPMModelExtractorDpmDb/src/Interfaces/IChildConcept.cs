/*
 * Contract for types that report the hash code of their parent.
 */
namespace VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces
{
    public interface IChildConcept
    {
        int GetParentHashCode();
    }
}
