using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import;

/// <summary>
///     Converter converting worksheet cell content to respective DDS value types.
/// </summary>
public interface IValuesConverter
{
    /// <summary>
    ///     Convert a Worksheet cell to DDS fact value according to a DDS type which is to contain the fact.
    /// </summary>
    /// <param name="cell">Worksheet cell containing fact data.</param>
    /// <param name="ddsColumn">DDS column which type will be used to derive the resulting fact type.</param>
    /// <returns>Fact (DDS) value derived from a cell and DDS representative type.</returns>
    object Convert(IXLCell cell, IDdsColumn ddsColumn);
}
