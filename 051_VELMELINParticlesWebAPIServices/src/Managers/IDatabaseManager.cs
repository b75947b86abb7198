/*
 * Opens a database for a data container with a chosen journal mode; the mapping and validation
 * container paths are optional and default to null.
 */
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.Managers
{
    public enum JournalMode
    { 
        WAL,
        MEMORY,
        OFF,
        DELETE,
        NONE
    }

    public interface IDatabaseManager
    {
        IDatabase GetDatabase(string dataContainerPath, JournalMode journalMode, string mappingContainerPath = null, string validationContainerPath = null);
    }
}
