/*
 * Holds an ordered list of header elements as a read-only collection and gives it an identity that
 * ignores element order. Each element that can notify changes is watched, so a change in any of
 * them clears the cached hash and is passed on as a PropertyChanged event named Address, which
 * Cell uses to drop its own cached hash. The hash folds an MD5 digest of the sorted element hashes
 * to an int. Equals compares those hashes before comparing the sorted element hashes one by one,
 * and handlers are attached again after deserialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public class Address : IAddress, INotifyPropertyChanged
    {
        #region Variables

        private int? _hashCode;
        private List<IHeaderElement> _address;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// With createDeepCopy, the three known header element types are rebuilt through their copy
        /// constructors, so later changes to the copies do not reach the source; any other element
        /// type is shared. The type tests run in this order, so an element matching several tests
        /// takes the first matching branch. Without a deep copy, every element is shared and only
        /// watched.
        /// </summary>
        public Address(IAddress address, bool createDeepCopy = false) : this()
        {
            if (createDeepCopy)
            {
                foreach (var header in address)
                {
                    if (header is EnumerationClosedHeaderElement)
                    {
                        var copy = new EnumerationClosedHeaderElement(header as EnumerationClosedHeaderElement);
                        SetPropertyChangedEvent(copy);
                        _address.Add(copy);
                    }
                    else if (header is SemiOpenHeaderElement)
                    {
                        var copy = new SemiOpenHeaderElement(header as SemiOpenHeaderElement);
                        SetPropertyChangedEvent(copy);
                        _address.Add(copy);
                    }
                    else if (header is OpenHeaderElement)
                    {
                        var copy = new OpenHeaderElement(header as OpenHeaderElement);
                        SetPropertyChangedEvent(copy);
                        _address.Add(copy);
                    }
                    else
                    {
                        SetPropertyChangedEvent(header);
                        _address.Add(header);
                    }
                }
            }
            else
            {
                foreach (IHeaderElement h in address)
                {
                    _address.Add(h);
                    SetPropertyChangedEvent(h);
                }
            }
        }

        /// <summary>
        /// Every other constructor chains here first, so the list exists before they add elements
        /// and the hash starts uncomputed.
        /// </summary>
        public Address()
        {
            _address = new List<IHeaderElement>();
            _hashCode = null;
        }

        public Address(IReadOnlyCollection<IHeaderElement> address) : this()
        {
            foreach (IHeaderElement h in address)
            {
                _address.Add(h);
                SetPropertyChangedEvent(h);
            }
        }

        public Address(IHeaderElement headerElement) : this()
        {
            _address.Add(headerElement);
            SetPropertyChangedEvent(headerElement);
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Runs when any watched element changes; clearing the cache makes the next GetHashCode
        /// recompute from the current element hashes.
        /// </summary>
        private void HeaderElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _hashCode = null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Address)));
        }

        #endregion Events


        #region IReadOnlyCollection implementation

        public int Count => _address.Count;

        public IEnumerator<IHeaderElement> GetEnumerator()
        {
            return ((IEnumerable<IHeaderElement>)_address).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _address.GetEnumerator();
        }

        #endregion IReadOnlyCollection implementation

        #region INotifyPropertyChanged implementation

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers are not serialized, so a deserialized copy (TableStructure.Copy) watches its
        /// elements again.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            foreach (IHeaderElement h in _address)
            {
                SetPropertyChangedEvent(h);
            }
        }

        /// <summary>
        /// Elements that do not implement INotifyPropertyChanged are still stored but not watched,
        /// so their changes do not clear the cached hash.
        /// </summary>
        private void SetPropertyChangedEvent(IHeaderElement headerElement)
        {
            if (headerElement is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)headerElement).PropertyChanged += HeaderElement_PropertyChanged;
            }
        }

        #endregion INotifyPropertyChanged implementation

        #region HashCode and Equality

        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so an instance of a subclass is not equal to a
            // plain Address.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Equality first compares cached hashes, then the sorted element hashes, so element
            // order is ignored but a collision of the folded hash is not taken as equality.
            var other = obj as Address;
            if (GetHashCode() != other.GetHashCode() || Count != other.Count)
            {
                return false;
            }

            return _address.Select(x => x.GetHashCode()).OrderBy(x => x)
                .SequenceEqual(other._address.Select(x => x.GetHashCode()).OrderBy(x => x));
        }

        public override int GetHashCode()
        {
            if (_hashCode.HasValue)
            {
                return _hashCode.Value;
            }

            // Sorting makes the result independent of element order: element hashes 7 and -3 in
            // either order give the string "-3|7", which is hashed with MD5 and the 16-byte digest
            // folded to an int through BigInteger.
            var axisPositionHashCodes = _address.Select(x => x.GetHashCode()).OrderBy(x => x);

            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                var res = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", axisPositionHashCodes)));
                var hashBigInt = new BigInteger(res);
                _hashCode = hashBigInt.GetHashCode();
            }

            return _hashCode.Value;
        }


        #endregion HashCode and Equality
    }
}
