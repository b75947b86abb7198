/*
 * Builds a ContextSet from every repository row when context columns span several orientations.
 * For each row it splits the context values into a sheet combination and into row and column
 * combinations. It gives each row or column combination a sequential index within its sheet, and
 * records the distinct combinations per sheet. Finally it files the row under its sheet
 * combination together with that placement.
 */
using System;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.Model.Enums;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class ManyOrientationContextExtractor : IManyOrientationContextExtractor
    {
        public ContextSet ExtractContextForManyOrientations(IDdsStructure structure, IDdsRepository repository)
        {
            var contextSet = new ContextSet();

            // For each sheet combination, maps each distinct row (or column) combination to its
            // index. Indices restart at 0 for every sheet.
            var rowContexts = new Dictionary<ContextCombination, Dictionary<ContextCombination, int>>();
            var colContexts = new Dictionary<ContextCombination, Dictionary<ContextCombination, int>>();

            foreach (var row in repository.Rows)
            {
                // The same zContext instance is Item1 in both tuples and becomes the
                // DdsWithContext key. Its Index is never set, so it stays 0.
                var zContext = new ContextCombination();
                var orientationContext = new Dictionary<Orientation, Tuple<ContextCombination, ContextCombination>>
                {
                    {Orientation.Row, new Tuple<ContextCombination, ContextCombination>(zContext, new ContextCombination())},
                    {Orientation.Column, new Tuple<ContextCombination, ContextCombination>(zContext, new ContextCombination())}
                };

                foreach (var contextColumn in structure.ContextColumns)
                {
                    // Sheet values go to zContext, and the others to the Row or Column
                    // combination. An orientation outside these three throws KeyNotFoundException,
                    // and a context column listed twice throws on Add.
                    if (contextColumn.Axis.AxisCode.Orientation == Orientation.Sheet)
                        zContext.Values.Add(contextColumn, row[contextColumn]);
                    else
                        orientationContext[contextColumn.Axis.AxisCode.Orientation].Item2.Values.Add(contextColumn, row[contextColumn]);
                }

                foreach (var pair in orientationContext)
                {
                    switch (pair.Key)
                    {
                        case Orientation.Row:
                            // Rows whose sheet values are equal find the same map, because
                            // ContextCombination compares by content.
                            if (!rowContexts.ContainsKey(pair.Value.Item1))
                                rowContexts[pair.Value.Item1] = new Dictionary<ContextCombination, int>();
                            // For example, three rows under one sheet with row values A, B, A get
                            // indices 0, 1, 0.
                            pair.Value.Item2.Index = FindOrAddIndex(rowContexts[pair.Value.Item1], pair.Value.Item2);
                            break;
                        case Orientation.Column:
                            if (!colContexts.ContainsKey(pair.Value.Item1))
                                colContexts[pair.Value.Item1] = new Dictionary<ContextCombination, int>();
                            pair.Value.Item2.Index = FindOrAddIndex(colContexts[pair.Value.Item1], pair.Value.Item2);
                            break;
                    }

                    // Index is already set, and Equals compares it, so a combination is appended
                    // only the first time its values appear under that sheet.
                    if (!contextSet.OrientationContext[pair.Key].Any(c => c.Key.Equals(pair.Value.Item1) && c.Value.Contains(pair.Value.Item2)))
                    {
                        if (!contextSet.OrientationContext[pair.Key].ContainsKey(pair.Value.Item1))
                            contextSet.OrientationContext[pair.Key][pair.Value.Item1] = new List<ContextCombination>();
                        contextSet.OrientationContext[pair.Key][pair.Value.Item1].Add(pair.Value.Item2);
                    }
                }

                if (!contextSet.DdsWithContext.ContainsKey(zContext))
                    contextSet.DdsWithContext[zContext] = new List<IDdsRowContext>();

                var yContext = orientationContext[Orientation.Row].Item2;
                var xContext = orientationContext[Orientation.Column].Item2;
                // The indices are read after FindOrAddIndex has set them on the row and column
                // combinations.
                contextSet.DdsWithContext[zContext].Add(new DdsRowContext(row, yContext, yContext.Index, xContext, xContext.Index, zContext));
            }

            return contextSet;
        }

        /// <summary>
        /// The keys are copies left at Index 0, so setting Index on the context afterwards does not
        /// change the hash of a key already stored.
        /// </summary>
        private static int FindOrAddIndex(Dictionary<ContextCombination, int> known, ContextCombination context)
        {
            var key = new ContextCombination();
            foreach (var value in context.Values)
                key.Values.Add(value.Key, value.Value);

            if (!known.TryGetValue(key, out var index))
            {
                // The next index is one past the largest assigned so far, and the -1 default makes
                // the first one 0. For example, when 0 and 1 are known, the next index is 2.
                index = known.Values.DefaultIfEmpty(-1).Max() + 1;
                known[key] = index;
            }
            return index;
        }
    }
}
