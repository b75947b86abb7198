/*
 * Maps a release id to a Release that holds the Code column from mRelease and an owner. The owner
 * is resolved from the row's OwnerID by the injected owner extractor. Unlike the other extractors
 * here, it takes an optional object cache and passes it to the base class.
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
    public sealed class ReleaseExtractor : ExtractorBase<int, IRelease>
    {
        private readonly IDataReaderHelper _dataReaderHelper;
        private readonly IModelExtractor<int, IOwner> _ownerExtractor;
        public ReleaseExtractor(IModelExtractor<int,IOwner> ownerExtractor, IDataReaderHelper dataReaderHelper, Compiler compiler, IDbConnection dbConnection, ILogger<ReleaseExtractor> logger, ConcurrentDictionary<int, IRelease> objectCache = null) : base(compiler, dbConnection, logger, objectCache)
        {
            _dataReaderHelper = dataReaderHelper;
            _ownerExtractor = ownerExtractor;
        }

        public override IRelease GetMappedObject(int id, IDataReader dataReader)
        {
            string code = _dataReaderHelper.GetString(dataReader, "Code");
            // The owner lookup is a separate extractor call for each release; OwnerID 2 asks the
            // owner extractor for id 2.
            IOwner owner = _ownerExtractor.GetMappedObject(_dataReaderHelper.GetInt32(dataReader, "OwnerID"));
            return new Release(code, owner);
        }

        public override Query GetQuery()
        {
            Query query = new Query().From("mRelease");
            query.Select("Code");
            query.Select("OwnerID");
            return query;
        }

        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            // The parameter key is Id, not a column name like the LanguageID or OwnerID keys used
            // elsewhere. The dictionary is sized for its single entry.
            return new Dictionary<string, object>(1) { { "Id", id } };
        }
    }
}
