/*
 * Describes one combination of context-column values, keyed by column, with an index giving its
 * place in a set. Equality and hashing depend only on the column names and value texts. The hash
 * is computed on the first GetHashCode call and reused by every later call.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    internal class ContextCombination
    {
        #region Private members
        /// <summary>
        /// Null until GetHashCode first runs; afterwards it holds the value that every later call
        /// returns.
        /// </summary>
        private Int32? _hash;
        #endregion

        #region Constructor
        public ContextCombination()
        {
            Values = new Dictionary<IDDSContextColumn, dynamic>();
        }
        #endregion

        #region Internal properties
        internal Dictionary<IDDSContextColumn, dynamic> Values { get; }
        internal Boolean IsEmpty
        {
            get { return !Values.Any(); }
        }
        /// <summary>
        /// Index defining the combination in the set, for example ordinate.
        /// </summary>
        internal Int32 Index { get; set; }
        #endregion

        #region Override methods
        public override Boolean Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            // Two combinations count as equal when their content hashes match.
            return GetHashCode() == (obj as ContextCombination).GetHashCode();
        }

        public override Int32 GetHashCode()
        {
            if (!_hash.HasValue)
            {
                if (IsEmpty)
                {
                    _hash = 371857150;
                }
                else
                {
                    // Concatenates each column name followed by its value text, in dictionary
                    // enumeration order, so a column named Year holding 2020 adds Year2020 to the
                    // string.
                    var strBuild = new StringBuilder();
                    foreach (var pair in Values)
                    {
                        strBuild.Append(pair.Key.ColumnName);
                        // Null values are written as a fixed marker string instead of calling
                        // ToString on them.
                        strBuild.Append(pair.Value == null ? "p5jMHp4vcVBsL3xa7m9WtWYy" : pair.Value.ToString());
                    }
                    _hash = strBuild.ToString().GetHashCode();
                }
            }
            return _hash.Value;
        }
        #endregion
    }
}
