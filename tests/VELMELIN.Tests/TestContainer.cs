using Microsoft.Data.Sqlite;

namespace VELMELIN.Tests;

/// <summary>
/// A temporary, unencrypted container database built from tests/data/*.sql, applied in file-name
/// order. Dispose deletes the file.
/// </summary>
public sealed class TestContainer : IDisposable
{
    public TestContainer()
    {
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"velmelin-container-{Guid.NewGuid():N}.db");
        using var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path, Pooling = false }.ToString());
        connection.Open();
        foreach (var script in Directory.GetFiles(System.IO.Path.Combine(AppContext.BaseDirectory, "data"), "*.sql").OrderBy(x => System.IO.Path.GetFileName(x), StringComparer.Ordinal))
        {
            using var command = connection.CreateCommand();
            command.CommandText = File.ReadAllText(script);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The container file.
    /// </summary>
    public string Path { get; }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        File.Delete(Path);
    }
}
