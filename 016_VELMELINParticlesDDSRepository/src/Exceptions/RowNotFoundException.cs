namespace VELMELIN.Particles.DDS.Repository.Exceptions;

/// <summary>
/// Exception thrown when a row is not found in DDS repository.
/// </summary>
public class RowNotFoundException : InvalidOperationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RowNotFoundException"/> class.
    /// </summary>
    /// <param name="row">Row that was not found.</param>
    public RowNotFoundException(IDdsRepositoryRow row) : base($"Row {row} not found in repository.") =>
        Row = row;
    
    /// <summary>
    /// Gets the row that was not found.
    /// </summary>
    public IDdsRepositoryRow Row { get; }
}
