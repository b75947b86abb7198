/*
 * Database engines available for selection; SQLite is the only member.
 */
namespace VELMELIN.DatabaseConnection;

public enum DatabaseType {
    SQLite,
}
