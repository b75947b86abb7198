using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.UniqueIdentifierLibrary
{
    /// <summary>
    /// Represents a strongly typed, read-only dictionary that maps unique ids to elements.
    /// This class is a wrapper for a <see cref="UniqueIdentifiersCollection{T}"/> and exposes only the methods
    /// required for read-only operations. For more complete documentation, please see the corresponding
    /// <see cref="UniqueIdentifiersCollection{T}"/>
    /// </summary>
    public class ReadOnlyUniqueIdentifierCollection<T> where T : IUniqueIdentifier
    {
        /// <summary>
        /// Holds a reference rather than a copy, so later adds and removes on the wrapped
        /// collection show through this view.
        /// </summary>
        private UniqueIdentifiersCollection<T> _underlyingCollection;
        public ReadOnlyUniqueIdentifierCollection(UniqueIdentifiersCollection<T> uniqueIdentifierCollection) 
        {
            _underlyingCollection = uniqueIdentifierCollection;
        }

        public T this[System.Numerics.BigInteger UID]
        {
            get
            {
                // Throws KeyNotFoundException for an absent UID, just as the wrapped indexer does.
                return _underlyingCollection[UID];
            }
        }
       public IEnumerable<T> Elements
       {
           get
           {
               // Hands back the live values view; enumerating it while the wrapped collection
               // changes throws InvalidOperationException.
               return _underlyingCollection.Elements;
           }
       }

        public int Count()
        {
            return _underlyingCollection.Count();
        }

        public bool Contains(T element)
        {
            return _underlyingCollection.Contains(element);
        }


    }
}
