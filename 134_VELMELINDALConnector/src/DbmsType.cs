namespace VELMELIN.DAL.Connector
{
    /// <summary>
    /// The older name of <see cref="DatabaseType"/>; both spellings are the same value.
    /// </summary>
    public enum DbmsType
    {
        SQLite,
        Sqlite = SQLite,
    }
}
