/*
 * Builds QName values from the reader's current row, given the names of the columns that hold each
 * part. The three-column overload reads through the shared data reader helper, so nulls become
 * empty strings. The two-column overload leaves the namespace empty and reads prefix and local
 * name straight from the reader, without that null mapping.
 */
using System.Data;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public sealed class QNameHelper : IQNameHelper
{
    private readonly IDataReaderHelper _dataReaderHelper;

    public QNameHelper(IDataReaderHelper dataReaderHelper)
    {
        _dataReaderHelper = dataReaderHelper;
    }

    public QName GetQName(IDataReader reader, string namespaceColumn, string prefixColumn, string localNameColumn)
    {
        return new QName(
            GetValue(reader, namespaceColumn),
            GetValue(reader, prefixColumn),
            GetValue(reader, localNameColumn));
    }

    public QName GetQName(IDataReader reader, string prefixColumn, string localNameColumn)
    {
        return new QName(
            string.Empty,
            reader.GetString(reader.GetOrdinal(prefixColumn)),
            reader.GetString(reader.GetOrdinal(localNameColumn)));
    }

    private string GetValue(IDataReader dataReader, string column) => _dataReaderHelper.GetString(dataReader, column);
}
