/*
 * Provides an IDictionary keyed by BigInteger and spread across a list of Dictionary segments,
 * each created with the given capacity. Adds go only to the last segment; once that segment
 * exceeds the size, a new one is started. Lookups, updates and removals scan the segments in
 * creation order. Enumeration walks the segments one after another through the nested enumerator,
 * while Keys and Values return copied lists. Add only sees the last segment, so callers check
 * ContainsKey first when keys must stay unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder.Helpers
{
    internal class HumongousDictionary : IDictionary<BigInteger, Model.ContextAddressMapping>
    {
        /// <summary>
        /// Segments in creation order; there is at least one after construction and after Clear.
        /// </summary>
        private List<Dictionary<BigInteger, Model.ContextAddressMapping>> _list;
        private int _dictSize;
        /// <summary>
        /// Matches _list.Count; the last segment is at index _listCount - 1.
        /// </summary>
        private int _listCount;

        public HumongousDictionary(int dictSize)
        {
            _list = new List<Dictionary<BigInteger, Model.ContextAddressMapping>>();
            _list.Add(new Dictionary<BigInteger, Model.ContextAddressMapping>(dictSize));
            _dictSize = dictSize;
            _listCount = 1;
        }

        public Model.ContextAddressMapping this[BigInteger key]
        {
            get
            {
                foreach (Dictionary<BigInteger, Model.ContextAddressMapping> dict in _list)
                    if (dict.ContainsKey(key))
                        return dict[key];

                // A key missing from every segment throws, as the Dictionary indexer does.
                throw new KeyNotFoundException();
            }
            set
            {
                // Overwrites the key in each segment that holds it and falls back to Add when none
                // does.
                bool isFound = false;
                foreach (Dictionary<BigInteger, Model.ContextAddressMapping> dict in _list)
                    if (dict.ContainsKey(key))
                    {
                        dict[key] = value;
                        isFound = true;
                    }

                if (!isFound)
                    Add(key, value);
            }
        }
        
        /// <summary>
        /// Total of the entries held in all segments.
        /// </summary>
        public int Count => _list.Sum(dict => dict.Count);

        public bool IsReadOnly => false;

        public ICollection<BigInteger> Keys => _list.SelectMany(dict => dict.Keys).ToList();

        public ICollection<Model.ContextAddressMapping> Values => _list.SelectMany(dict => dict.Values).ToList();

        public void Add(BigInteger key, Model.ContextAddressMapping value)
        {
            // Because the test is <=, a segment takes dictSize + 1 entries. With dictSize 2, the
            // third Add still lands in the first segment (2 <= 2) and the fourth starts a second
            // one. A duplicate key is rejected by Dictionary.Add only if it is in the last
            // segment.
            if (_list[_listCount-1].Count <= _dictSize)
                _list[_listCount-1].Add(key, value);
            else
            {
                Dictionary<BigInteger, Model.ContextAddressMapping> dict = new Dictionary<BigInteger, Model.ContextAddressMapping>(_dictSize);
                dict.Add(key, value);
                _list.Add(dict);
                _listCount += 1;
            }
        }

        public void Add(KeyValuePair<BigInteger, Model.ContextAddressMapping> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Drops all segments and restores one empty segment, so the last-segment index is
            // valid again.
            _list.Clear();
            _list.Add(new Dictionary<BigInteger, Model.ContextAddressMapping>(_dictSize));
            _listCount = 1;
        }

        /// <summary>
        /// Only the key is compared; the value is ignored.
        /// </summary>
        public bool Contains(KeyValuePair<BigInteger, Model.ContextAddressMapping> item)
        {
            return ContainsKey(item.Key);
        }

        public bool ContainsKey(BigInteger key)
        {
            foreach (Dictionary<BigInteger, Model.ContextAddressMapping> dict in _list)
                if (dict.ContainsKey(key))
                    return true;

            return false;
        }

        public void CopyTo(KeyValuePair<BigInteger, Model.ContextAddressMapping>[] array, int arrayIndex)
        {
            // Copies in enumeration order; an array that is too short raises its own
            // IndexOutOfRangeException.
            foreach (KeyValuePair<BigInteger, Model.ContextAddressMapping> item in this)
                array[arrayIndex++] = item;
        }

        public IEnumerator<KeyValuePair<BigInteger, Model.ContextAddressMapping>> GetEnumerator()
        {
            return new HumongousEnumerator(_list);
        }

        public bool Remove(BigInteger key)
        {
            // Removes the key from the first segment that holds it.
            foreach (Dictionary<BigInteger, Model.ContextAddressMapping> dict in _list)
                if (dict.ContainsKey(key))
                    return dict.Remove(key);

            // A key absent from every segment throws KeyNotFoundException instead of returning
            // false.
            throw new KeyNotFoundException();
        }

        public bool Remove(KeyValuePair<BigInteger, Model.ContextAddressMapping> item)
        {
            return Remove(item.Key);
        }

        public bool TryGetValue(BigInteger key, out Model.ContextAddressMapping value)
        {
            foreach (Dictionary<BigInteger, Model.ContextAddressMapping> dict in _list)
                if (dict.TryGetValue(key, out value))
                    return true;

            // The out value is null when no segment holds the key.
            value = null;
            return false;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        
        /// <summary>
        /// Chains the enumerators of the segments. _currentDictEnumerator stays null until the
        /// first MoveNext and then points into the segment being read.
        /// </summary>
        private class HumongousEnumerator : IEnumerator<KeyValuePair<BigInteger, Model.ContextAddressMapping>>
        {
            private List<Dictionary<BigInteger, Model.ContextAddressMapping>> _list;
            private System.Collections.IEnumerator _currentListEnumerator;
            private IEnumerator<KeyValuePair<BigInteger, Model.ContextAddressMapping>> _currentDictEnumerator;
            public HumongousEnumerator(List<Dictionary<BigInteger, Model.ContextAddressMapping>> list)
            {
                _list = list;
                _currentListEnumerator = list.GetEnumerator();
            }


            public object Current
            {
                get
                {
                    // Before the first MoveNext, the non-generic Current gives null, while the
                    // generic one throws.
                    if (_currentDictEnumerator != null)
                        return _currentDictEnumerator.Current;
                    else return null;
                }
            }
            KeyValuePair<BigInteger, Model.ContextAddressMapping> IEnumerator<KeyValuePair<BigInteger, Model.ContextAddressMapping>>.Current
            {
                get
                {
                    if (_currentDictEnumerator != null)
                        return _currentDictEnumerator.Current;
                    else throw new NullReferenceException();
                }
            }

            public void Dispose()
            {
                _currentDictEnumerator.Dispose();
            }

            public bool MoveNext()
            {
                // Advances within the current segment; when it is used up, moves to the next
                // segment and calls itself again. Empty segments are skipped this way until the
                // outer list ends.
                if (_currentDictEnumerator != null && _currentDictEnumerator.MoveNext())
                    return true;
                else
                {
                    if (_currentListEnumerator.MoveNext())
                    {
                        _currentDictEnumerator = (_currentListEnumerator.Current as Dictionary<BigInteger, Model.ContextAddressMapping>).GetEnumerator();
                        return MoveNext();
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            public void Reset()
            {
                _currentListEnumerator.Reset();
                _currentDictEnumerator.Dispose();
                // Clearing the segment enumerator makes the next MoveNext start again from the
                // first segment.
                _currentDictEnumerator = null;
            }
        }
    }
}
