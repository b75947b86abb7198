/*
 * Contract for the data, validation and mapping database entries.
 */
using System.Security.Cryptography;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IDatabaseCollection
    {
        IDatabase DataContainer { get; }

        IDatabase ValidationContainer { get; }

        IDatabase MappingContainer { get; }   
    }
}
