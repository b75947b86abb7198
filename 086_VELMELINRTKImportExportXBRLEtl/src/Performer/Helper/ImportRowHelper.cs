/*
 * Finds or creates the DDS row that an XBRL context belongs to, with one row for each distinct
 * column part per repository. GetRow reduces the context to the columns part returned by
 * ContextSplitHelper. It looks up that reduced context's UID in a cache kept for the repository.
 * On a miss it creates a row, adds it to the repository and caches it. The cache lives only in
 * this instance, so contexts reach the same row only when they go through the same helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Performer.Helper
{
    /// <summary>
    /// Helps getting DDS row from DDS repository based on XBRL context
    /// </summary>
    public class ImportRowHelper
    {
        #region Inner Classes
        /// <summary>
        /// Keys rows by context UID, so separate Context objects with equal UIDs resolve to one
        /// row.
        /// </summary>
        private class ContextRowMapping
        {
            //context UID, DDS row
            private Dictionary<BigInteger, IDDSRow> _rowMapping;

            public ContextRowMapping()
            {
                _rowMapping = new Dictionary<BigInteger, IDDSRow>();
            }

            public IDDSRow this[Context key]
            {
                get
                { 
                    // Throws when the UID is absent; GetRow calls this only after ContainsKey
                    // succeeds.
                    return _rowMapping[key.UID];
                }
            }

            public bool ContainsKey(Context key)
            {
                return _rowMapping.ContainsKey(key.UID);
            }

            public void Add(Context context, IDDSRow row)
            {
                _rowMapping.Add(context.UID, row);
            }
        }
        #endregion

        private readonly Dictionary<IDDSRepository, ContextRowMapping> _mapping;
        private readonly ContextSplitHelper _contextSplitHelper;

        public ImportRowHelper(ContextSplitHelper contextSplitHelper)
        {
            _mapping = new Dictionary<IDDSRepository, ContextRowMapping>();
            _contextSplitHelper = contextSplitHelper;
        }
        
        public IDDSRow GetRow(IDDSRepository repository, Context context, IDDSStructure ddsStructure)
        {
            var contextMap = GetContextRowMapping(repository);

            // Other parts of the context are dropped, so two contexts whose column parts match get
            // the same row.
            var splitted = new Context(_contextSplitHelper.Split(context, ddsStructure).ContextColumnsPart);

            if (!contextMap.ContainsKey(splitted))
            {
                var newRow = repository.CreateNewRow();
                repository.AddRow(newRow);
                contextMap.Add(splitted, newRow);
                return newRow;
            }
            else
            {
                return contextMap[splitted];
            }
        }

        /// <summary>
        /// Gives each repository its own row cache, created empty the first time that repository is
        /// seen.
        /// </summary>
        private ContextRowMapping GetContextRowMapping(IDDSRepository repository)
        {
            if (!_mapping.ContainsKey(repository))
            {
                _mapping.Add(repository, new ContextRowMapping());
            }

            return _mapping[repository];
        }
    }
}
