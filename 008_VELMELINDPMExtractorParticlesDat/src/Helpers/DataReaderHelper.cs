/*
 * Reads typed column values from an IDataReader by column name, turning database nulls into fixed
 * defaults: false, null, -1, an empty string or null bytes. Column ordinals are cached by name in
 * one concurrent dictionary, and each cached ordinal is checked against the current reader before
 * use, so one helper can serve readers whose column layouts differ.
 */
using System.Collections.Concurrent;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public sealed class DataReaderHelper : IDataReaderHelper
{
    // keep all ordinals for columns, so there are not needed in runtime
    private readonly ConcurrentDictionary<string, int> _ordinals = new();

    public bool GetBoolean(IDataReader dataReader, string column)
    {
        var ordinal = GetOrdinal(dataReader, column);

        return !dataReader.IsDBNull(ordinal) && dataReader.GetBoolean(ordinal);
    }

    public DateTime? GetDateTime(IDataReader dataReader, string column)
    {
        var ordinal = GetOrdinal(dataReader, column);

        return dataReader.IsDBNull(ordinal) ? null : dataReader.GetDateTime(ordinal);
    }

    public int GetInt32(IDataReader dataReader, string column)
    {
        var ordinal = GetOrdinal(dataReader, column);

        return dataReader.IsDBNull(ordinal) ? -1 : dataReader.GetInt32(ordinal);
    }

    public string GetString(IDataReader dataReader, string column)
    {
        var ordinal = GetOrdinal(dataReader, column);

        return dataReader.IsDBNull(ordinal) ? string.Empty : dataReader.GetString(ordinal);
    }

    public byte[]? GetBytes(IDataReader dataReader, string column)
    {
        var ordinal = GetOrdinal(dataReader, column);

        if (!dataReader.IsDBNull(ordinal))
        {
            // With a null buffer, GetBytes returns the field length without copying anything, and
            // that length sizes the array below; a zero length gives null, the same as a database
            // null.
            var dataSize = dataReader.GetBytes(ordinal, 0, null, 0, 0);

            if (dataSize == 0)
            {
                return null;
            }

            var bytes = new byte[dataSize];

            dataReader.GetBytes(ordinal, 0, bytes, 0, bytes.Length);

            return bytes;
        }

        return null;
    }

    private int GetOrdinal(IDataReader dataReader, string column)
    {
        // The cached ordinal is reused only if it is in range and this reader's column at that
        // position has exactly this name (ordinal, case-sensitive); otherwise, for example when
        // the column is at 3 here but was cached as 5, it is looked up again and the cache entry
        // is overwritten.
        if (_ordinals.TryGetValue(column, out var ordinal)
            && ordinal >= 0
            && ordinal < dataReader.FieldCount
            && string.Equals(dataReader.GetName(ordinal), column, StringComparison.Ordinal))
        {
            return ordinal;
        }

        ordinal = dataReader.GetOrdinal(column);
        _ordinals[column] = ordinal;

        return ordinal;
    }
}
