using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.UniqueIdentifierLibrary
{
    /// <summary>
    /// Represents a strongly typed dictionary that maps unique ids to elements. To ensure uniqueness,
    /// elements are added and removed using the element's unique id. 
    /// </summary>
    public class UniqueIdentifiersCollection<T> where T : IUniqueIdentifier
    {
        /// <summary>
        /// Keyed by UID, so at most one element exists per id and equality of elements never
        /// matters.
        /// </summary>
        private Dictionary<System.Numerics.BigInteger, T> _dictionary;

        public UniqueIdentifiersCollection()
        {
            _dictionary = new Dictionary<System.Numerics.BigInteger,T>();
        }

        /// <summary>
        /// Returns the element with the given key, if exists, or throws
        /// a <see cref="System.Collections.Generic.KeyNotFoundException"/> if it does not exist
        /// </summary>
        /// <param name="UID">The UID of the desired element</param>
        /// <returns>The element with the given UID</returns>
        public T this[System.Numerics.BigInteger UID]
        {
            get
            {
                return _dictionary[UID];
            }
        }

        /// <summary>
        /// Returns an enumerable collection containing all elements in this collection
        /// </summary>
        public IEnumerable<T> Elements
        {
            get
            {
                // A live view over the dictionary, not a snapshot; adding or removing during
                // enumeration throws InvalidOperationException.
                return _dictionary.Values;
            }
        }

        /// <summary>
        /// Returns the number of elements this collection currently holds
        /// </summary>
        /// <returns>The number of uniquely identifed elements in the collection</returns>
        public int Count()
        {
            return _dictionary.Count;
        }

        /// <summary>
        /// Returns true if the element (at this moment in time) currently exists in the collection
        /// </summary>
        /// <param name="element">The element whose existence is being tested</param>
        /// <returns>Whether or not the element exists in this collection</returns>
        public bool Contains(T element)
        {
            // Only the UID is checked, so a different object sharing a stored UID also counts as
            // contained.
            return _dictionary.ContainsKey(element.UID);
        }

        /// <summary>
        /// Adds a new element to the collection. The element is uniquely identified within the collection by its UID.
        /// If an element with the given UID already exists in the collection, it is overwritten by this fresh element.
        /// </summary>
        /// <param name="element">The element to be uniquely added to the collection</param>
        public void Add(T element)
        {
            // The indexer setter is used instead of Dictionary.Add so a duplicate UID replaces the
            // old element rather than throwing ArgumentException.
            _dictionary[element.UID] = element;
        }

        /// <summary>
        /// Removes an element from the collection, using its UID as a key
        /// </summary>
        /// <param name="element">The element to be removed from the collection</param>
        public void Remove(T element)
        {
            // Removes whatever element holds this UID, even if it is a different object; an absent
            // UID is silently ignored.
            _dictionary.Remove(element.UID);
        }

        /// <summary>
        /// Removes an element from the collection, using its UID as a key
        /// </summary>
        /// <param name="key">The UID of the element to be removed from the collection</param>
        public void Remove(System.Numerics.BigInteger key)
        {
            // Removing a UID that is not present does nothing and does not throw.
            _dictionary.Remove(key);
        }
    }
}
