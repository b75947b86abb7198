/*
 * Turns each row of a data reader into a model object by calling Build on a fresh instance, and
 * collects the results in one of three shapes: a plain set, a dictionary of sets keyed by the
 * parent hash code, or a dictionary holding one object per parent hash code. Every collecting
 * method disposes the reader it is given, so the caller must not use that reader afterwards.
 */
using System.Collections.Generic;
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
    /// <summary>
    /// Helper class creating Dictionaries, Sets and other pre-processings of data row or table variables. 
    /// </summary>
    public class DataReaderHelper
    {
        /// <summary>
        /// Maps a database null to a null string, so callers never call GetString on a null column.
        /// </summary>
        internal string GetString(int index, IDataReader row)
        {
            return row.IsDBNull(index) ? null : row.GetString(index);
        }

        /// <summary>
        /// Groups rows by parent hash code. For example, rows whose parent codes are 7, 7 and 9
        /// give key 7 with two items and key 9 with one item.
        /// </summary>
        internal Dictionary<int, HashSet<T>> CreateDictOfSets<T>(IDataReader rdr)
            where T : IDataReaderBuildable<T>, IChildConcept, new()
        {
            Dictionary<int, HashSet<T>> dict = new Dictionary<int, HashSet<T>>();

            // The reader is disposed here even if Build throws partway through.
            using (rdr)
            {
                while (rdr.Read())
                {
                    T t = new T().Build(rdr);

                    int hash = t.GetParentHashCode();

                    // A key's set is created only when the first row for that key arrives, so a
                    // key never maps to an empty set.
                    if (!dict.ContainsKey(hash))
                        dict[hash] = new HashSet<T>();

                    // HashSet uses T's equality, so rows count as duplicates only as far as T
                    // defines equality.
                    dict[hash].Add(t);
                }
            }

            return dict;
        }

        internal HashSet<T> CreateSet<T>(IDataReader rdr)
            where T : IDataReaderBuildable<T>, new()
        {
            HashSet<T> set = new HashSet<T>();

            using (rdr)
            {
                while (rdr.Read())
                    set.Add(new T().Build(rdr));
            }

            return set;
        }

        /// <summary>
        /// Keeps one object per parent hash code.
        /// </summary>
        internal Dictionary<int, T> CreateDictOfObjects<T>(IDataReader rdr)
            where T : IDataReaderBuildable<T>, IChildConcept, new()
        {
            Dictionary<int, T> dict = new Dictionary<int, T>();

            using (rdr)
            {
                while (rdr.Read())
                {
                    T t = new T().Build(rdr);

                    int hash = t.GetParentHashCode();

                    // The indexer overwrites existing entries, so when rows share a key, only the
                    // last row read is kept.
                    dict[hash] = t;
                }
            }

            return dict;
        }
    }
}
