/*
 * Exposes one repository row, read-only, with its sheet, column and row context combinations; the
 * column and row contexts each also carry an index.
 */
using VELMELIN.Particles.DDS.Repository;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public interface IDdsRowContext
{
    ContextCombination SheetContext { get; }
    ContextCombination ColumnContext { get; }
    int ColumnContextIndex { get; }
    IDdsRepositoryRow Row { get; }
    ContextCombination RowContext { get; }
    int RowContextIndex { get; }
}
