/*
 * Holds one combination of context-column values plus an Index, with value equality so that
 * combinations can serve as dictionary keys and be found again by content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class ContextCombination
    {
        public ContextCombination()
        {
            Values = new Dictionary<IDdsContextColumn, object>();
        }
        public Dictionary<IDdsContextColumn, object> Values { get; }

        public bool IsEmpty => !Values.Any();
        public int Index { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ContextCombination;
            // Two combinations are equal only when their Index matches and they hold the same
            // column/value pairs; the symmetric difference of the two pair sets is empty exactly
            // when the pairs match.
            if (other != null && other.GetHashCode() == GetHashCode() && other.Index == Index && other.Values.Count == Values.Count)
            {
                var symmetricDifference = new HashSet<KeyValuePair<IDdsContextColumn, object>>(Values);
                symmetricDifference.SymmetricExceptWith(other.Values);

                return symmetricDifference.Count == 0;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // An empty combination ignores Index in its hash, but Equals still compares Index.
            if (IsEmpty) return 371857150;

            int hash = 1430287;
            // Summing the per-pair hashes makes the result independent of dictionary order. Only
            // keys, and whether a value is null, feed the hash, so any other difference between
            // values is settled by Equals.
            foreach (var pair in Values)
            {
                int pairHash = pair.Key.GetHashCode();
                if (pair.Value == null)
                    pairHash = pairHash * 7302013 ^ 371857150;
                hash += pairHash;
            }

            return hash * 7302013 ^ Index.GetHashCode();
        }
    }
}
