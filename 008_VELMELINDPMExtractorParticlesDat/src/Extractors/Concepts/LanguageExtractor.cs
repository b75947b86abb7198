/*
 * Maps a language id to a Language built from the IsoCode column of mLanguage, passing the id as
 * the LanguageID parameter.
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
    public sealed class LanguageExtractor : ExtractorBase<int, ILanguage>
    {
        private readonly IDataReaderHelper _dataReaderHelper;

        public LanguageExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<LanguageExtractor> logger, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, null)
        {
            _dataReaderHelper = dataReaderHelper;
        }

        public override Query GetQuery()
        {
            Query query = new Query("mLanguage");
            query.Select("IsoCode");
            return query;
        }

        public override ILanguage GetMappedObject(int id, IDataReader dataReader)
        {
            // The id argument is not used; only IsoCode from the reader's current row goes into
            // the Language.
            return new Language(_dataReaderHelper.GetString(dataReader, "IsoCode"));
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            // The map has one entry keyed by the LanguageID column name, so id 3 gives
            // {LanguageID: 3}.
            return new Dictionary<string, object>
            {
                { "LanguageID", id },
            };
        }
    }
}
