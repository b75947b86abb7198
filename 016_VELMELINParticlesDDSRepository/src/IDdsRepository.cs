using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository;

/// <summary>
/// Represents a DDS repository.
/// </summary>
public interface IDdsRepository
{
    /// <summary>
    /// Gets the DDS structure.
    /// </summary>
    IDdsStructure DdsStructure { get; }

    /// <summary>
    /// Gets the repository rows.
    /// </summary>
    IEnumerable<IDdsRepositoryRow> Rows { get; }
    
    /// <summary>
    /// Gets all repository rows, including deleted rows and rows that have not been saved yet.
    /// </summary>
    IEnumerable<IDdsRepositoryRow> AllRows { get; }
    
    /// <summary>
    /// Creates a new row.
    /// </summary>
    IDdsRepositoryRow CreateNewRow();
    
    /// <summary>
    /// Deletes a row.
    /// </summary>
    /// <param name="row">Row to delete.</param>
    void DeleteRow(IDdsRepositoryRow row);
    
    /// <summary>
    /// Commits all changes made to repository.
    /// </summary>
    void CommitChanges();
}
