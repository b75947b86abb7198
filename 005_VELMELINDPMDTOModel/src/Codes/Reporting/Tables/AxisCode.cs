/*
 * Identifies a table axis by business code, orientation, order, the code of its table, owner and
 * optional release. It can be built from the model axis together with the table, taxonomy and
 * framework it belongs to.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

public readonly record struct AxisCode(
    string BusinessCode,
    Orientation Orientation,
    int Order,
    TableCode TableCode,
    OwnerCode OwnerCode,
    ReleaseCode? ReleaseCode
) : ITableCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// The table, taxonomy and framework go straight into TableCode, and only the axis's own fields
    /// fill the rest. A null axis release stays a null ReleaseCode.
    /// </summary>
    public AxisCode(VELMELIN.DPM.Model.Reporting.Tables.IAxis axis, VELMELIN.DPM.Model.Reporting.Tables.ITable table, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
        : this(axis.Code, axis.Orientation, axis.Order, new TableCode(table, taxonomy, framework), new OwnerCode(axis.Owner), axis.Release is null ? null : new ReleaseCode(axis.Release))
    {
    }

    /// <summary>
    /// This overload leaves ReleaseCode null.
    /// </summary>
    public AxisCode(string businessCode, Orientation orientation, int order, TableCode tableCode, OwnerCode ownerCode)
        : this(businessCode, orientation, order, tableCode, ownerCode, null)
    {
    }

    public override string ToString() => $"axis: orientation: ({Orientation}), order: ({Order}), owner: ({OwnerCode}), release: ({ReleaseCode?.ToString() ?? string.Empty}), ({TableCode})";
}
