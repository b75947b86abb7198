/*
 * Containers for the extracted context: per orientation, each sheet combination with its distinct
 * row or column combinations, and per sheet combination, every repository row with its placement.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.Model.Enums;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class ContextSet
    {
        public ContextSet()
        {
            // Row and Column maps are created up front, so callers can index them without checking
            // first. No Sheet entry exists.
            OrientationContext = new Dictionary<Orientation, Dictionary<ContextCombination, List<ContextCombination>>>
            {
                { Orientation.Row, new Dictionary<ContextCombination, List<ContextCombination>>()},
                { Orientation.Column, new Dictionary<ContextCombination, List<ContextCombination>>() }
            };

            DdsWithContext = new Dictionary<ContextCombination, List<IDdsRowContext>>();
        }
        /// <summary>
        /// Keys of the first orientation map. ManyOrientationContextExtractor adds each row's sheet
        /// combination to both maps, so either map yields the same sheet keys.
        /// </summary>
        public IEnumerable<ContextCombination> SheetOrientations => OrientationContext.First().Value.Keys;
        public Dictionary<Orientation, Dictionary<ContextCombination, List<ContextCombination>>> OrientationContext { get; }
        /// <summary>
        /// Sheet combination to every row placed on that sheet. Rows without sheet columns share
        /// the empty combination as key.
        /// </summary>
        public Dictionary<ContextCombination, List<IDdsRowContext>> DdsWithContext { get; }
    }

    /// <summary>
    /// One repository row with the combinations that place it. The indices are captured at
    /// construction, so later changes to a combination's Index don't alter them.
    /// </summary>
    public class DdsRowContext : IDdsRowContext
    {
        public DdsRowContext(IDdsRepositoryRow row, ContextCombination rows, int rowIndex, ContextCombination columns, int colIndex, ContextCombination sheets)
        {
            Row = row;
            RowContext = rows;
            RowContextIndex = rowIndex;
            ColumnContext = columns;
            ColumnContextIndex = colIndex;
            SheetContext = sheets;
        }
        public IDdsRepositoryRow Row { get; }
        public ContextCombination RowContext { get; }
        public int RowContextIndex { get; }
        public ContextCombination ColumnContext { get; }
        public int ColumnContextIndex { get; }
        public ContextCombination SheetContext { get; }
    }
}
