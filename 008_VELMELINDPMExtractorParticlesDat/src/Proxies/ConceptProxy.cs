/*
 * Captures a concept's dates, owner, labels, optional release and optional MatterId from the
 * reader's current row inside the constructor. Owner, release and labels come from the injected
 * extractors, keyed by the row's OwnerID, ReleaseId and ConceptID, so the reader can move on to
 * the next row afterwards.
 */
using System.Data;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;

public sealed class ConceptProxy<TCode> : ExternalPropertiesProvider, IConcept<TCode>
{
    public ConceptProxy(
        TCode code,
        IDataReader dataReader,
        IModelExtractor<int, IOwner> ownerExtractor,
        IModelExtractor<int, IRelease> releaseExtractor,
        IParentBasedModelExtractor<int, (int conceptId, int languageId, string role, int ownerId), ILabel> labelExtractor)
    {
        Code = code;
        CreationDate = GetDateTime(dataReader, "CreationDate");
        ModifiedOn = GetDateTime(dataReader, "ModificationDate");
        ValidFrom = GetDateTime(dataReader, "FromDate");
        ValidTo = GetDateTime(dataReader, "ToDate");
        // OwnerID and ConceptID are read without a DBNull check, unlike ReleaseId and MatterId
        // below.
        Owner = ownerExtractor.GetMappedObject(dataReader.GetInt32(dataReader.GetOrdinal("OwnerID")));
        Labels = labelExtractor.GetMappedChildren(dataReader.GetInt32(dataReader.GetOrdinal("ConceptID")));
        var releaseIdOrdinal = dataReader.GetOrdinal("ReleaseId");
        // A NULL ReleaseId leaves Release null.
        if (!dataReader.IsDBNull(releaseIdOrdinal))
        {
            Release = releaseExtractor.GetMappedObject(dataReader.GetInt32(releaseIdOrdinal));
        }
        var matterIdOrdinal = dataReader.GetOrdinal("MatterId");
        // MatterId is stored as an external property only when the column is non-NULL, so readers
        // of "MatterId" must expect it to be absent.
        if (!dataReader.IsDBNull(matterIdOrdinal))
        {
            var matterId = dataReader.GetInt32(matterIdOrdinal);
            SetExternalProperty("MatterId", matterId);
        }
    }

    public TCode Code { get; }

    public DateTime? CreationDate { get; }

    public DateTime? ModifiedOn { get; }

    public DateTime? ValidFrom { get; }

    public DateTime? ValidTo { get; }

    public IOwner? Owner { get; }

    public IEnumerable<ILabel> Labels { get; }

    public IRelease? Release { get; }

    /// <summary>
    /// DBNull becomes null; any other value goes through Convert.ToDateTime, which accepts DateTime
    /// values and convertible values such as date strings.
    /// </summary>
    private DateTime? GetDateTime(IDataReader dataReader, string columnName)
    {
        var value = GetValue(dataReader, columnName);
        if (value == null)
        {
            return null;
        }
        return Convert.ToDateTime(value);
    }

    private object? GetValue(IDataReader dataReader, string columnName)
    {
        var ordinal = dataReader.GetOrdinal(columnName);
        var value = dataReader.GetValue(ordinal);
        if (value is DBNull)
        {
            return null;
        }
        return value;
    }
}
