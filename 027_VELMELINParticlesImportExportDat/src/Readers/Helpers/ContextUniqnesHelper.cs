/*
 * Detects repeated context combinations. It keys each row by an MD5 digest of its table code and
 * its context column/value pairs, and keeps every digest it has seen in a set that lives as long
 * as the helper. The MD5 instance is owned by the helper and released in Dispose.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers
{
    public sealed class ContextUniqnesHelper : IDisposable, IContextUniqnesHelper
    {
        private const char SEPARATOR = '|';

        /// <summary>
        /// The set needs a content-based comparer such as ByteArrayEqualityComparer. With reference
        /// equality, every freshly computed digest array would look new.
        /// </summary>
        private readonly HashSet<byte[]> _cache;
        private readonly MD5 _crypto;

        public ContextUniqnesHelper(IEqualityComparer<byte[]> equalityComparer)
        {
            _cache = new HashSet<byte[]>(equalityComparer);
            _crypto = MD5.Create();
        }

        public void Dispose()
        {
            _crypto.Dispose();
        }

        public bool IsContextUnique(TableCode tableCode, IEnumerable<IDdsContextColumn> contextColumns, IDdsRepositoryRow ddsRow)
            => _cache.Add(GetHashCode(tableCode, contextColumns, ddsRow));

        private byte[] GetHashCode(TableCode tableCode, IEnumerable<IDdsContextColumn> contextColumns, IDdsRepositoryRow ddsRow)
        {
            StringBuilder sb = new StringBuilder();
            // Including the table code keeps identical context values in different tables from
            // colliding.
            sb.Append(tableCode);
            sb.Append(SEPARATOR);

            foreach (IDdsContextColumn contextCol in contextColumns)
            {
                sb.Append(contextCol);
                sb.Append(SEPARATOR);
                // A null context value and an empty string produce the same text, so they count as
                // the same context.
                sb.Append(ddsRow[contextCol] == null ? String.Empty : ddsRow[contextCol].ToString());
                sb.Append(SEPARATOR);
            }

            return _crypto.ComputeHash(Encoding.Default.GetBytes(sb.ToString()));
        }
    }
}
