namespace VELMELIN.DAL.Connector
{
    /// <summary>
    /// Callers spell the one database kind both ways; the two names are the same value.
    /// </summary>
    public enum DatabaseType
    {
        SQLite,
        Sqlite = SQLite,
    }
}
