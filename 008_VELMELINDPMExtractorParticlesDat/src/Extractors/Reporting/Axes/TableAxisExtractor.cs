/*
 * Gathers every axis of a table by chaining the children of three extractors: open axes first,
 * then semi-open, then closed. GetMappedObject returns null for any ID, so single-axis lookups
 * cannot be made through this class, and callers must go through GetMappedChildren.
 */
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.Axes;

/// <summary>
/// Represents a table axis extractor.
/// </summary>
public sealed class TableAxisExtractor : IParentBasedModelExtractor<int, int, IAxis>
{
    /// <summary>
    /// Supplies the open axes of a table.
    /// </summary>
    private readonly IParentBasedModelExtractor<int, int, IOpenAxis> _openAxisExtractor;
    private readonly IParentBasedModelExtractor<int, int, ISemiOpenAxis> _semiOpenAxisExtractor;
    /// <summary>
    /// Supplies the closed axes of a table.
    /// </summary>
    private readonly IParentBasedModelExtractor<int, int, IClosedAxis> _closedAxisExtractor;
    private readonly ILogger _logger;

    /// <inheritdoc cref="IParentBasedModelExtractor{TID,TParentID,TModel}.GetMappedChildren"/>
    public IEnumerable<IAxis> GetMappedChildren(int parentID)
    {
        // The IsEnabled check skips building the debug message when debug logging is off.
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Mapping all axes to table with ID {id}.", parentID);

        // Concat<IAxis> widens the open-axis sequence so that the semi-open and closed sequences
        // can be appended. The combined sequence keeps that order and is not collected into a list
        // here.
        return _openAxisExtractor.GetMappedChildren(parentID)
            .Concat<IAxis>(_semiOpenAxisExtractor.GetMappedChildren(parentID))
            .Concat(_closedAxisExtractor.GetMappedChildren(parentID));
    }

    /// <inheritdoc cref="IModelExtractor{TID,TModel}.GetMappedObject"/>
    public IAxis? GetMappedObject(int id) => null;

    /// <summary>
    /// Keeps the three axis extractors and the logger; no query runs here.
    /// </summary>
    public TableAxisExtractor(
        IParentBasedModelExtractor<int, int, IOpenAxis> openAxisExtractor,
        IParentBasedModelExtractor<int, int, ISemiOpenAxis> semiOpenAxisExtractor,
        IParentBasedModelExtractor<int, int, IClosedAxis> closedAxisExtractor,
        ILogger<TableAxisExtractor> logger)
    {
        _openAxisExtractor = openAxisExtractor;
        _semiOpenAxisExtractor = semiOpenAxisExtractor;
        _closedAxisExtractor = closedAxisExtractor;
        _logger = logger;
    }
}
