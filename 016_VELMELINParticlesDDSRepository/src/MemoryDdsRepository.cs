using VELMELIN.Particles.DDS.Repository.Exceptions;
using VELMELIN.Particles.DDS.Structure;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.DDS.Repository;

/// <summary>
/// Represents an in-memory DDS repository.
/// </summary>
public class MemoryDdsRepository : IDdsRepository
{
    private readonly ILogger _logger;
    private readonly HashSet<IDdsRepositoryRow> _rows;

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryDdsRepository"/> class.
    /// </summary>
    /// <param name="ddsStructure">DDS structure.</param>
    /// <param name="logger">Logger instance.</param>
    public MemoryDdsRepository(IDdsStructure ddsStructure, ILogger logger)
    {
        _logger = logger;
        DdsStructure = ddsStructure;
        // With no context columns the set is sized for a single row, since such a structure is
        // expected to hold one row; it still grows if more are added.
        _rows = ddsStructure.ContextColumns.Any() ? new HashSet<IDdsRepositoryRow>() : new HashSet<IDdsRepositoryRow>(1);
    }
    
    /// <summary>
    /// Gets the DDS structure.
    /// </summary>
    public IDdsStructure DdsStructure { get; }

    /// <summary>
    /// Gets the repository rows.
    /// </summary>
    public IEnumerable<IDdsRepositoryRow> Rows => _rows.Where(x => !x.IsDeleted);

    /// <summary>
    /// Gets all repository rows, including deleted rows and rows that have not been saved yet.
    /// </summary>
    public IEnumerable<IDdsRepositoryRow> AllRows => _rows;

    /// <summary>
    /// Builds a repository row.
    /// </summary>
    protected virtual IDdsRepositoryRow BuildDdsRepositoryRow() =>
        new MemoryDdsRepositoryRow(DdsStructure.Columns, _logger, this);

    /// <summary>
    /// Commits all changes made to repository.
    /// </summary>
    public virtual void CommitChanges()
    {
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Committing repository changes.");
        }
        // Only rows of this class can have their flag cleared; dirty rows of other types built by
        // an override stay dirty after commit.
        foreach (MemoryDdsRepositoryRow row in _rows.Where(x => x.IsDirty).OfType<MemoryDdsRepositoryRow>())
        {
            row.IsDirty = false;
        }
        // The deleted rows are copied to a list first because removing from the set while
        // enumerating it would throw.
        foreach (IDdsRepositoryRow row in _rows.Where(x => x.IsDeleted).ToList())
        {
            _rows.Remove(row);
        }
    }

    /// <summary>
    /// Creates a new row.
    /// </summary>
    public IDdsRepositoryRow CreateNewRow()
    {
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            _logger.LogDebug("Creating new DDS row.");
        }
        IDdsRepositoryRow row = BuildDdsRepositoryRow();
        _rows.Add(row);
        return row;
    }
    
    /// <summary>
    /// Deletes a row.
    /// </summary>
    /// <param name="row">Row to delete.</param>
    public void DeleteRow(IDdsRepositoryRow row)
    {
        // Deleting a row twice is allowed and only sets the flag again; a row from another
        // repository, or one already removed by commit, throws instead.
        if (_rows.Contains(row))
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Deleting row {row}.", row);
            }
            // A row of another type is found but left unmarked, so it stays visible in Rows.
            if (row is MemoryDdsRepositoryRow memoryDdsRepositoryRow)
            {
                memoryDdsRepositoryRow.IsDeleted = true;
            }
        }
        else
        {
            throw new RowNotFoundException(row);
        }
    }
}
