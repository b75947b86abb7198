/*
 * A row holds its cells as untyped columns, so cell types may differ.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.CsvModel;

public record CsvRow(IEnumerable<ICsvColumn> Columns);

public interface ICsvColumn
{
    object? Value { get; }
}
