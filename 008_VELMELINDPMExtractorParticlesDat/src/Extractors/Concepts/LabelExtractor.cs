/*
 * Builds concept labels from the mConceptTranslation table, one label per translation row of a
 * concept. Child ids are (ConceptID, LanguageID, Role) tuples that GetChildID reads from the rows
 * selected by GetChildrenIDsQuery, limited by GetChildrenQueryParameters to the parent concept id.
 * Each tuple's parameters then select one translation row from GetQuery. GetMappedObject turns
 * that row into a Label, taking its language and owner from the injected language and owner
 * extractors.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Concepts;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Concepts
{
    public sealed class LabelExtractor : ParentBasedExtractorBase<int, (int conceptId, int languageId, string role, int ownerId), ILabel>
    {
        private readonly IModelExtractor<int, ILanguage> _languageExtractor;
        private readonly IModelExtractor<int, IOwner> _ownerExtractor;
        private readonly IDataReaderHelper _dataReaderHelper;

        public LabelExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<LabelExtractor> logger,
            IModelExtractor<int, ILanguage> languageExtractor, IModelExtractor<int, IOwner> ownerExtractor, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, null)
        {
            _languageExtractor = languageExtractor;
            _ownerExtractor = ownerExtractor;
            _dataReaderHelper = dataReaderHelper;
        }

        public override (int conceptId, int languageId, string role, int ownerId) GetChildID(IDataReader reader)
        {
            // The fourth tuple slot is set to -1 and not read from the row; GetMappedObject
            // ignores id.ownerId and reads OwnerID from the data reader instead.
            return (_dataReaderHelper.GetInt32(reader, "ConceptID"), _dataReaderHelper.GetInt32(reader, "LanguageID"),
                _dataReaderHelper.GetString(reader, "Role"), -1);
        }

        public override Query GetChildrenIDsQuery()
        {
            Query query = new Query("mConceptTranslation");
            query.Select("ConceptID", "LanguageID", "Role");
            return query;
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            // The map is keyed by column name, and the parent id is the concept id, so parent 42
            // gives {ConceptID: 42}.
            return new Dictionary<string, object>
            {
                { "ConceptID", parentID },
            };
        }

        public override ILabel GetMappedObject((int conceptId, int languageId, string role, int ownerId) id,
            IDataReader dataReader)
        {
            // The language comes from the tuple's LanguageID, while the text and owner id come
            // from the reader's current row.
            return new Label(_languageExtractor.GetMappedObject(id.languageId),
                _dataReaderHelper.GetString(dataReader, "Text"), id.role, _ownerExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "OwnerID")));
        }

        public override Query GetQuery()
        {
            // The inner join drops translations whose ConceptID has no matching mConcept row.
            Query query = new Query("mConceptTranslation")
                .Join("mConcept", "mConceptTranslation.ConceptID", "mConcept.ConceptID",
                    type: "inner join");
            query.Select("Text");
            query.Select("OwnerID");
            return query;
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(
            (int conceptId, int languageId, string role, int ownerId) id)
        {
            // The ConceptID key is table-qualified because both joined tables have a ConceptID
            // column; LanguageID and Role are left bare.
            return new Dictionary<string, object>
            {
                {"mConceptTranslation.ConceptID", id.conceptId},
                { "LanguageID", id.languageId },
                { "Role", id.role }
            };
        }
    }
}
