using VELMELIN.DPM.DTO.Model.Codes.Reporting;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

/// <summary>
/// Resolves a table mapping type for the specified module.
/// The module we are currently working have will determine the type of the table mapping.<br/>
/// </summary>
public interface ITableMappingTypeResolver
{
    /// <summary>
    /// The module code alone decides which mapping strategy is applied.
    /// </summary>
    TableMappingType Resolve(ModuleCode moduleCode);
}

public enum TableMappingType
{
    DoraRcBased,
    RcBased,
    DimensionsBased,
    // The spellings of the export (038) and import (041) factories: DORA templates have columns
    // only, the others rows and columns.
    OpenTable = DimensionsBased,
    ClosedTableWithRows = RcBased,
    ClosedTableWithoutRows = DoraRcBased,
    Row = RcBased,
    Column = DoraRcBased,
    Dimensional = DimensionsBased
}
