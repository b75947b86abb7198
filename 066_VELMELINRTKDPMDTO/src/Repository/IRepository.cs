using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.Repository
{
    /// <summary>
    /// A generic repository for all DPM entities.
    /// </summary>
    public interface IRepository<T, CodeType> where T : IConcept<CodeType>
    {
        /// <summary>
        /// Gets an entity based on its unique identifier
        /// </summary>
        /// <param name="code">Code that uniquely identifies the entity</param>
        /// <returns>A single entity</returns>
        T GetByCode(CodeType code);

        /// <summary>
        /// Returns all entities.
        /// </summary>
        /// <returns>A collection of entities.</returns>
        IReadOnlyCollection<T> GetAll();
    }
}
