/*
 * Immutable pair of an integer ID and key, compared by value.
 */
using System.Runtime.CompilerServices;

namespace VELMELIN.Particles.Validation.Engine.Models
{
    public record ReferenceIndicator(
        int ID,
        string Key
    ) : IReferenceIndicator
    {
    }
}
