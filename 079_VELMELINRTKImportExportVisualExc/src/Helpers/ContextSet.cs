/*
 * Holds the result of context extraction: for the Y and X orientations, a map from each sheet
 * context to its list of ordinate combinations, plus the repository rows grouped by sheet context.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    class ContextSet
    {
        internal ContextSet()
        {
            OrientationContext = new Dictionary<HeaderOrientation, Dictionary<ContextCombination, List<ContextCombination>>>
                {
                    { HeaderOrientation.Y, new Dictionary<ContextCombination, List<ContextCombination>>() },
                    { HeaderOrientation.X, new Dictionary<ContextCombination, List<ContextCombination>>() }
                };

            DdsWithContext = new Dictionary<ContextCombination, List<DdsRowContext>>();
        }

        /// <summary>
        /// Reads sheet contexts from whichever orientation enumerates first; this works because
        /// ContextExtractor adds every sheet context as a key under both Y and X.
        /// </summary>
        internal List<ContextCombination> SheetOrientations { get { return OrientationContext.First().Value.Keys.ToList(); } }
        internal Dictionary<HeaderOrientation, Dictionary<ContextCombination, List<ContextCombination>>> OrientationContext { get; }
        internal Dictionary<ContextCombination, List<DdsRowContext>> DdsWithContext { get; }
    }
}
