/*
 * Contract exposing a read-only Owner that each implementing concept must supply.
 */
namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface IConcept
    {
        Owner Owner { get; }
    }
}
