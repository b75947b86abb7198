using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository.Exceptions;

/// <summary>
/// Exception thrown when a column does not support multi currency.
/// </summary>
public sealed class ColumnDoesNotSupportMultiCurrencyException : InvalidOperationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnDoesNotSupportMultiCurrencyException"/> class.
    /// </summary>
    /// <param name="column">Column without multi currency support.</param>
    public ColumnDoesNotSupportMultiCurrencyException(IDdsFactColumn column) : base($"Column {column} does not support multi currency.") =>
        Column = column;
    
    /// <summary>
    /// Gets the column without multi currency support.
    /// </summary>
    public IDdsFactColumn Column { get; }
}
