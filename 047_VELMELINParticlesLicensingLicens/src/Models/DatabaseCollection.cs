/*
 * Groups three optional database entries: data, validation and mapping. Any of them can be null.
 */
using Newtonsoft.Json;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct DatabaseCollection : IDatabaseCollection
    {
        /// <summary>
        /// The cast of the first argument makes only the interface overload apply, so this
        /// constructor does not call itself; a null Database? converts to a null IDatabase.
        /// </summary>
        [JsonConstructor]
        public DatabaseCollection(Database? dataContainer, Database? validationContainer, Database? mappingContainer)
            : this((IDatabase)dataContainer, validationContainer, mappingContainer) { }

        public DatabaseCollection(IDatabase dataContainer, IDatabase validationContainer, IDatabase mappingContainer)
        {
            DataContainer = dataContainer;
            ValidationContainer = validationContainer;
            MappingContainer = mappingContainer;
        }

        #region IDatabaseCollection
        public IDatabase DataContainer { get; }

        public IDatabase ValidationContainer { get; }

        public IDatabase MappingContainer { get; }
        #endregion IDatabaseCollection
    }
}
