/*
 * Holds a database type fixed at construction and exposes it read-only through
 * IDatabaseTypeProvider.
 */
namespace VELMELIN.DatabaseConnection;

public class DatabaseTypeProvider : IDatabaseTypeProvider
{
    public DatabaseTypeProvider (DatabaseType databaseType)
    {
        DatabaseType = databaseType;
    }

    public DatabaseType DatabaseType { get; }
}
