using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository;

/// <summary>
/// Represents a DDS repository row.
/// </summary>
public interface IDdsRepositoryRow
{
    /// <summary>
    /// Gets the repository.
    /// </summary>
    IDdsRepository DdsRepository { get; }
    
    /// <summary>
    /// Gets row value for specific column.
    /// </summary>
    /// <param name="column">Column for which value should be returned.</param>
    object? this[IDdsColumn column] { get; set; }

    /// <summary>
    /// Gets all row values.
    /// </summary>
    IEnumerable<object?> Values { get; }
    
    /// <summary>
    /// Indicates whether the row is new or was changed after commit.
    /// </summary>
    bool IsDirty { get; }
    
    /// <summary>
    /// Indicates whether the row is deleted.
    /// </summary>
    bool IsDeleted { get; }

    /// <summary>
    /// Sets currency value in specific column.
    /// </summary>
    /// <param name="factColumn">Column for which value should be set.</param>
    /// <param name="currencyMember">Currency value that should be set.</param>
    void SetCurrency(IDdsFactColumn factColumn, ICurrencyMember currencyMember);
    /// <summary>
    /// Gets currency value from specific column.
    /// </summary>
    /// <param name="factColumn">Column for which value should be get.</param>
    /// <returns>Currency value.</returns>
    ICurrencyMember? GetCurrency(IDdsFactColumn factColumn);
}
