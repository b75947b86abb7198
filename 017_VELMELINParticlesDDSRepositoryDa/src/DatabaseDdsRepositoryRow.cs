/*
 * Adds a database key to the in-memory row, kept as a stack so a failed commit can undo the key it
 * assigned.
 */
using VELMELIN.Particles.DDS.Structure;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.DDS.Repository.Database
{
    public sealed class DatabaseDdsRepositoryRow : MemoryDdsRepositoryRow
    {
        private readonly Stack<long> _ids;
        public DatabaseDdsRepositoryRow(
            IEnumerable<IDdsColumn> columns,
            ILogger logger,
            IDdsRepository ddsRepository)
            : base(columns, logger, ddsRepository)
        {
            _ids = new();
        }

        public long Id
        {
            // Returns the most recent id, or long.MinValue when none has been set; the repository
            // takes that value as not yet stored.
            get => _ids.Any() ? _ids.Peek() : long.MinValue;
            internal set => _ids.Push(value);
        }

        public void RollbackIdChange()
        {
            if (_ids.Any())
            {
                _ = _ids.Pop();
            }
        }
    }
}
