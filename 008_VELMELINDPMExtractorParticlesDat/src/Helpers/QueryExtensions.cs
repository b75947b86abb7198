/*
 * Adds concept metadata to each row of a SqlKata query by joining mConcept on the given table and
 * column. The inner join drops rows that have no matching concept. Release and matter IDs come
 * from left joins and stay null when there is no match.
 */
using SqlKata;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
public static class QueryExtensions
{
    public static Query AddConceptQuery(this Query query, string tableName, string columnName)
    {
        return query.Join("mConcept", $"{tableName}.{columnName}", "mConcept.ConceptID", "=", "inner join")
            .Select("mConcept.OwnerID")
            .Select("mConcept.ConceptID")
            .Select("mConcept.CreationDate")
            .Select("mConcept.ModificationDate")
            .Select("mConcept.FromDate")
            .Select("mConcept.ToDate")
            .LeftJoin("mConceptToRelease", "mConceptToRelease.ConceptId", "mConcept.ConceptID")
            .Select("mConceptToRelease.ReleaseId")
            .LeftJoin("mConceptToMatterId", "mConceptToMatterId.ConceptId", "mConcept.ConceptID")
            .Select("mConceptToMatterId.MatterId");
    }
}
