/*
 * Builds the column layout of one reporting table: one fact column for each of its cells that has
 * a metric, and one context column for each of its semi-open or open axes. GetDdsStructureForTable
 * loads the table, its axes and its cells through the injected repositories. It passes the cells
 * and axes to two lazy iterators that choose each column's data type. It then materialises both
 * sequences into the DdsStructure it returns.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.DDS.Structure.Factory;

public sealed class DdsStructureFactory : IDdsStructureFactory
{
    private readonly ITableRepository _tableRepository;
    private readonly IAxisRepository _axisRepository;
    private readonly ICellRepository _cellRepository;
    private readonly IMetricRepository _metricRepository;
    private readonly IDimensionRepository _dimensionRepository;
    private readonly IDomainRepository _domainRepository;
    private readonly ILogger _logger;

    public DdsStructureFactory(
        ITableRepository tableRepository, 
        IAxisRepository axisRepository, 
        ICellRepository cellRepository,
        IMetricRepository metricRepository, 
        IDimensionRepository dimensionRepository, 
        IDomainRepository domainRepository,
        ILogger<DdsStructureFactory> logger)
    {
        _tableRepository = tableRepository;
        _axisRepository = axisRepository;
        _cellRepository = cellRepository;
        _metricRepository = metricRepository;
        _dimensionRepository = dimensionRepository;
        _domainRepository = domainRepository;
        _logger = logger;
    }

    /// <summary>
    /// The cell and axis sequences are lazy, so the cell, metric, dimension and domain lookups run
    /// only inside the ToList calls. The fact columns are listed first, so metric lookups happen
    /// before any dimension or domain lookup.
    /// </summary>
    public IDdsStructure GetDdsStructureForTable(TableCode tableCode)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Building DDS structure for table {tableCode}.", tableCode);

        var table = _tableRepository.GetByCode(tableCode);
        // Only semi-open and open axes are kept, so other kinds of axis never reach
        // GetContextColumns.
        var axes = _axisRepository.GetByParent(tableCode)
            .Where(x => x is ISemiOpenAxis or IOpenAxis);
        var cells = table.CellCodes
            .Select(x => _cellRepository.GetByCode(x));
        var factColumns = GetFactColumns(cells);
        var contextColumns = GetContextColumns(axes);

        return new DdsStructure(
            table,
            factColumns.ToList(),
            contextColumns.ToList());
    }

    private IEnumerable<IDdsFactColumn> GetFactColumns(IEnumerable<ICell> cells)
    {
        // Cells without a metric code get no column, so there can be fewer fact columns than table
        // cells.
        var cellsWithMetric = cells.Where(x => x.MetricCode.HasValue);
        foreach (var cell in cellsWithMetric)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("Building fact column for cell {cell}.", cell);

            var metric = _metricRepository.GetByCode(cell.MetricCode!.Value);
            yield return new DdsFactColumn(metric.DataType, cell);
        }
    }

    private IEnumerable<IDdsContextColumn> GetContextColumns(IEnumerable<IAxis> axes)
    {
        foreach (var axis in axes)
        {
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("Building context column for axis {axis}.", axis);

            // A semi-open axis needs no repository lookup: its data type is always Item.
            if (axis is ISemiOpenAxis)
                yield return new DdsContextColumn(
                    VELMELIN.Commons.DataType.Item, 
                    axis);
            else if (axis is IOpenAxis openAxis)
            {
                // An open axis takes its type in two steps: the typed dimension code finds the
                // dimension, and that dimension's domain code finds the domain whose data type is
                // used.
                var dimension = _dimensionRepository.GetByCode(openAxis.TypedCategorisation.TypedDimensionCode);
                var domain = _domainRepository.GetByCode(dimension.DimensionCode.DomainCode);
                yield return new DdsContextColumn(
                    domain.DataType,
                    axis);
            }
        }
    }
}
