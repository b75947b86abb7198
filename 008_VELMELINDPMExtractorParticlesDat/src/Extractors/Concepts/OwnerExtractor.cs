using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Concepts
{
    public sealed class OwnerExtractor : ParentBasedExtractorBase<int, int, IOwner>, IAllObjectExtractor<IOwner>
    {
        private readonly IDataReaderHelper _dataReaderHelper;

        public OwnerExtractor(Compiler compiler, IDbConnection dbConnection, ILogger<OwnerExtractor> logger, IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger, null)
        {
            _dataReaderHelper = dataReaderHelper;
        }

        public IEnumerable<IOwner> GetAllObjects()
        {
            // ToList maps every owner at once, so the work is not repeated on each enumeration.
            return GetMappedChildren(-1).ToList();
        }

        public override int GetChildID(IDataReader reader)
        {
            return _dataReaderHelper.GetInt32(reader, "OwnerID");
        }

        public override Query GetChildrenIDsQuery()
        {
            Query query = new Query().From("mOwner");
            query.Select("OwnerID");
            return query;
        }

        public override IOwner GetMappedObject(int id, IDataReader dataReader)
        {
            // Every column is copied into locals before the reader is disposed below, because a
            // disposed reader can no longer be read.
            string name = _dataReaderHelper.GetString(dataReader, "OwnerName");
            string location = _dataReaderHelper.GetString(dataReader, "OwnerLocation");
            string copyright = _dataReaderHelper.GetString(dataReader, "OwnerCopyright");
            // The QName gets an empty local name; only the namespace and prefix come from the row.
            QName qName = new QName(_dataReaderHelper.GetString(dataReader, "OwnerNamespace"),
                _dataReaderHelper.GetString(dataReader, "OwnerPrefix"),
                string.Empty);
            int parentOwnerId = _dataReaderHelper.GetInt32(dataReader, "ParentOwnerID");

            dataReader.Dispose();

            // A ParentOwnerID of -1 means the owner has no parent and gets an empty parent list.
            // Any other value is looked up through GetMappedObject, so owner 5 with ParentOwnerID
            // 2 gets a one-element list holding owner 2.
            if (parentOwnerId != -1)
            {
                // There could be a chain of parent owners.
                return new Owner(name, location, copyright, new[] { GetMappedObject(parentOwnerId), }, qName);
            }

            return new Owner(name, location, copyright, Enumerable.Empty<IOwner>(), qName);
        }


        public override IReadOnlyDictionary<string, object> GetQueryParameters(int id)
        {
            return new Dictionary<string, object>
            {
                { "OwnerID", id },
            };
        }

        public override Query GetQuery()
        {
            Query query = new Query("mOwner");
            query.Select("OwnerName", "OwnerNamespace", "OwnerLocation", "OwnerPrefix", "OwnerCopyright",
                "ParentOwnerID");
            return query;
        }

        public override IReadOnlyDictionary<string, object> GetChildrenQueryParameters(int parentID)
        {
            return new Dictionary<string, object>();
        }
    }
}
