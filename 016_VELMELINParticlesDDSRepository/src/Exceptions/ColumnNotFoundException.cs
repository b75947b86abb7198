using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository.Exceptions;

/// <summary>
/// Exception thrown when a column is not found in DDS structure.
/// </summary>
public sealed class ColumnNotFoundException : InvalidOperationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnNotFoundException"/> class.
    /// </summary>
    /// <param name="column">Column that was not found.</param>
    public ColumnNotFoundException(IDdsColumn column) : base($"Column {column} was not found in DDS row.") =>
        Column = column;

    /// <summary>
    /// Gets the column that was not found.
    /// </summary>
    public IDdsColumn Column { get; }
}
