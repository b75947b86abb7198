using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    /// <summary>
    /// Groups data rows by their open axes: Z becomes sheets, Y rows and X columns, each with a
    /// running position.
    /// </summary>
    class ContextExtractor
    {
        /// <summary>
        /// A structure with no context columns, or with columns on more than one orientation, takes
        /// the general path; only a single shared orientation takes the shortcut.
        /// </summary>
        internal ContextSet Extract(IDDSStructure structure, IDDSRepository repo)
        {
            if (structure.ContextColumns.Any())
            {
                if (structure.ContextColumns.GroupBy(cc => cc.Orientation).Count() == 1)
                {
                    return ExtractContextForOneOrientationOnly(structure, repo, structure.ContextColumns.First().Orientation);
                }
            }
            return ExtractContextForManyOrientations(structure, repo);
        }

        /// <summary>
        /// Simple case 1: there is only a single orientation present in the structure.
        /// 
        /// We need to render either X or Y and insert a default, empty axis in the other orientation.
        /// </summary>
        private ContextSet ExtractContextForOneOrientationOnly(IDDSStructure structure, IDDSRepository repo, HeaderOrientation orientation)
        {
            var result = new ContextSet();
            var empty = new ContextCombination();

            var rowIndex = 0;
            var colIndex = 0;

            // A lone Z axis puts each row on its own sheet, so there is no shared empty sheet
            // entry to seed.
            if (orientation != HeaderOrientation.Z)
            {
                result.OrientationContext[HeaderOrientation.Y][empty] = new List<ContextCombination>();
                result.OrientationContext[HeaderOrientation.X][empty] = new List<ContextCombination>();
            }

            foreach (var row in repo.Rows)
            {
                var contextValues = new ContextCombination();

                foreach (var col in structure.ContextColumns)
                {
                    contextValues.Values.Add(col, row[col.ColumnName]);
                }

                if (orientation != HeaderOrientation.Z)
                {
                    result.OrientationContext[orientation][empty].Add(contextValues);
                }
                else
                {
                    // Assigning by key means duplicate Z values overwrite the entry, leaving one
                    // sheet per distinct value.
                    result.OrientationContext[HeaderOrientation.Y][contextValues] = new List<ContextCombination> { new ContextCombination() };
                    result.OrientationContext[HeaderOrientation.X][contextValues] = new List<ContextCombination> { new ContextCombination() };
                }

                DdsRowContext rowContext = null;
                switch (orientation)
                {
                    case HeaderOrientation.Y:
                        rowContext = new DdsRowContext(row, contextValues, rowIndex, new ContextCombination(), colIndex, empty);
                        // Positions count per data row, not per distinct value, so two rows with
                        // equal Y values get separate positions 0 and 1.
                        ++rowIndex;
                        break;
                    case HeaderOrientation.X:
                        rowContext = new DdsRowContext(row, new ContextCombination(), rowIndex, contextValues, colIndex, empty);
                        ++colIndex;
                        break;
                    case HeaderOrientation.Z:
                        // Z rows keep both positions at 0 because each sheet holds a single
                        // combination.
                        rowContext = new DdsRowContext(row, new ContextCombination(), rowIndex, new ContextCombination(), colIndex, contextValues);
                        break;
                }

                // The sheet key is the shared empty combination for X or Y, so every row lands in
                // one sheet list.
                if (!result.DdsWithContext.ContainsKey(rowContext.SheetContext))
                {
                    result.DdsWithContext[rowContext.SheetContext] = new List<DdsRowContext>();
                }
                result.DdsWithContext[rowContext.SheetContext].Add(rowContext);
            }

            //At this point it could happen that there is no context value present, 
            //meaning that the list under orientation context has no values,
            //so we need to add an empty context value to signal that at least something exists there
            foreach (var kvp in result.OrientationContext)
            {
                foreach (var li in kvp.Value.Values)
                {
                    if (!li.Any())
                    {
                        li.Add(new ContextCombination());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Complex case: multiple orientations are present.
        /// 
        /// We need to render Z as tabs and X and Y across all tabs.
        /// </summary>
        private ContextSet ExtractContextForManyOrientations(IDDSStructure structure, IDDSRepository repo)
        {
            var result = new ContextSet();

            var countingXIndices = new Dictionary<ContextCombination, Dictionary<ContextCombination, int>>();
            var countingYIndices = new Dictionary<ContextCombination, Dictionary<ContextCombination, int>>();

            foreach (var row in repo.Rows)
            {
                // The same instance is the key of both Y and X entries, so Z values added later
                // show in both.
                var sheetContext = new ContextCombination();
                // Y and X are always present even when that axis has no columns, giving an empty
                // combination at position 0.
                var ContextPerOrientation = new Dictionary<HeaderOrientation, Tuple<ContextCombination, ContextCombination>>
                {
                    {HeaderOrientation.Y, Tuple.Create(sheetContext, new ContextCombination())},
                    {HeaderOrientation.X, Tuple.Create(sheetContext, new ContextCombination())}
                };

                foreach (var col in structure.ContextColumns)
                {
                    //For Z-context we need to put it into the sheet context
                    if (col.Orientation == HeaderOrientation.Z)
                    {
                        sheetContext.Values.Add(col, row[col.ColumnName]);
                    }
                    //X and Y contexts are still put into their own context combinations for now
                    else
                    {
                        ContextPerOrientation[col.Orientation].Item2.Values.Add(col, row[col.ColumnName]);
                    }
                }

                //Convert X and Y context combinations to ordinates in their orientation
                foreach (var pair in ContextPerOrientation)
                {
                    switch (pair.Key)
                    {
                        case HeaderOrientation.Y:
                            if (!countingYIndices.ContainsKey(pair.Value.Item1))
                            {
                                countingYIndices[pair.Value.Item1] = new Dictionary<ContextCombination, int>();
                            }
                            if (!countingYIndices[pair.Value.Item1].ContainsKey(pair.Value.Item2))
                            {
                                // Positions are numbered per sheet in first-seen order: the first
                                // new combination gets max of nothing (-1) plus 1 = 0, the next 1,
                                // and so on.
                                countingYIndices[pair.Value.Item1][pair.Value.Item2] = countingYIndices[pair.Value.Item1].Values.DefaultIfEmpty(-1).Max() + 1;
                            }
                            // Index is set on every row's own instance, so repeated combinations
                            // share the number assigned at first sight.
                            pair.Value.Item2.Index = countingYIndices[pair.Value.Item1][pair.Value.Item2];
                            break;
                        case HeaderOrientation.X:
                            if (!countingXIndices.ContainsKey(pair.Value.Item1))
                            {
                                countingXIndices[pair.Value.Item1] = new Dictionary<ContextCombination, int>();
                            }
                            if (!countingXIndices[pair.Value.Item1].ContainsKey(pair.Value.Item2))
                            {
                                countingXIndices[pair.Value.Item1][pair.Value.Item2] = countingXIndices[pair.Value.Item1].Values.DefaultIfEmpty(-1).Max() + 1;
                            }
                            pair.Value.Item2.Index = countingXIndices[pair.Value.Item1][pair.Value.Item2];
                            break;
                    }

                    //Keep track of which contexts are on which orientations
                    //The check for the existence of the context combination will compare based on values, so index doesn't count in that equality check
                    if (!result.OrientationContext[pair.Key].Any(c => (c.Key.Equals(pair.Value.Item1) && c.Value.Contains(pair.Value.Item2))))
                    {
                        if (!result.OrientationContext[pair.Key].ContainsKey(pair.Value.Item1))
                        {
                            result.OrientationContext[pair.Key][pair.Value.Item1] = new List<ContextCombination>();
                        }
                        result.OrientationContext[pair.Key][pair.Value.Item1].Add(pair.Value.Item2);
                    }
                }

                //Now that we have the sheet context and ordinates that we need, save a ddsRowContext object to the result
                if (!result.DdsWithContext.ContainsKey(sheetContext))
                {
                    result.DdsWithContext[sheetContext] = new List<DdsRowContext>();
                }
                var rowOrdinateContext = ContextPerOrientation[HeaderOrientation.Y].Item2;
                var colOrdinateContext = ContextPerOrientation[HeaderOrientation.X].Item2;

                // Indices are read after numbering, so they match the positions stored in the
                // counting maps.
                result.DdsWithContext[sheetContext].Add(new DdsRowContext(row, rowOrdinateContext, rowOrdinateContext.Index, colOrdinateContext, colOrdinateContext.Index, sheetContext));
            }

            return result;
        }
    }
}
