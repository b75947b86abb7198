/*
 * Reads a named column from the data reader's current row as a string, bool, int, nullable
 * DateTime or byte array.
 */
using System;
using System.Data;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public interface IDataReaderHelper
{
    string GetString(IDataReader dataReader, string column);
    bool GetBoolean(IDataReader dataReader, string column);
    int GetInt32(IDataReader dataReader, string column);
    DateTime? GetDateTime(IDataReader dataReader, string column);
    byte[] GetBytes(IDataReader dataReader, string column);
}
