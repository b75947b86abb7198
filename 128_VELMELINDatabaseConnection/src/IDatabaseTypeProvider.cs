/*
 * Contract exposing a read-only DatabaseType, implemented by DatabaseTypeProvider.
 */
namespace VELMELIN.DatabaseConnection;

public interface IDatabaseTypeProvider
{
    public DatabaseType DatabaseType { get; }
}
