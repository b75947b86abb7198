/*
 * Groups a table with its fact and context columns, and on construction points each concrete
 * column back at this structure.
 */
using VELMELIN.DPM.DTO.Model.Reporting.Tables;

namespace VELMELIN.Particles.DDS.Structure;

public sealed class DdsStructure : IDdsStructure
{
    public DdsStructure(ITable table, IEnumerable<IDdsFactColumn> factColumns,
        IEnumerable<IDdsContextColumn> contextColumns)
    {
        Table = table;
        FactColumns = factColumns;
        ContextColumns = contextColumns;
        // Only DdsFactColumn and DdsContextColumn instances get the back-reference; other
        // implementations of the interfaces keep whatever DdsStructure they report.
        foreach (var factColumn in factColumns.OfType<DdsFactColumn>()) factColumn.DdsStructure = this;
        foreach (var contextColumn in contextColumns.OfType<DdsContextColumn>()) contextColumn.DdsStructure = this;
    }

    public ITable Table { get; }
    public IEnumerable<IDdsFactColumn> FactColumns { get; }
    public IEnumerable<IDdsContextColumn> ContextColumns { get; }

    /// <summary>
    /// Context columns come first, then fact columns; the stored sequences are enumerated again on
    /// each access.
    /// </summary>
    public IEnumerable<IDdsColumn> Columns => ContextColumns.Cast<IDdsColumn>().Concat(FactColumns);

    #region Object overrides

    public override string? ToString()
    {
        return Table.ToString();
    }

    #endregion
}
