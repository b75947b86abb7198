/*
 * Models a table position as a list of header elements whose equality and hash ignore element
 * order. The Address subscribes to each element's PropertyChanged event. Any change clears the
 * cached hash and raises the Address's own PropertyChanged, so the hash is recomputed the next
 * time GetHashCode or Equals runs.
 */
namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Numerics;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Used to model a position in the table rendered
    /// </summary>
    public class Address : IEnumerable<HeaderElement>
    {
        /// <summary>
        /// _hashCode caches GetHashCode. Null means the hash must be recomputed, which is the case
        /// after construction and after any element raises PropertyChanged.
        /// </summary>
        private int? _hashCode;
        private List<HeaderElement> _address;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With createDeepCopy, elements of the three recognised subtypes are rebuilt through their
        /// copy constructors, and the copies are subscribed. Any other element is shared with the
        /// source. Without createDeepCopy, all elements are shared. The type tests run in the order
        /// written, so an element that passes more than one test takes the first matching branch.
        /// </summary>
        public Address(Address address, bool createDeepCopy = false)
            : this()
        {
            if (createDeepCopy)
            {
                foreach (var headerElement in address)
                {
                    if (headerElement is EnumerationClosedHeaderElement)
                    {
                        EnumerationClosedHeaderElement closedElement=new EnumerationClosedHeaderElement(headerElement as EnumerationClosedHeaderElement);
                        SetPropertyChangedEvent(closedElement);
                        _address.Add(closedElement);

                    }
                    else if (headerElement is SemOpenHeaderElement)
                    {
                        SemOpenHeaderElement semOpenElement = new SemOpenHeaderElement(headerElement as SemOpenHeaderElement);
                        SetPropertyChangedEvent(semOpenElement);
                        _address.Add(semOpenElement);

                    }
                    else if (headerElement is OpenHeaderElement)
                    {
                        OpenHeaderElement openElement = new OpenHeaderElement(headerElement as OpenHeaderElement);
                        SetPropertyChangedEvent(openElement);  
                        _address.Add(openElement);
                    }
                    else
                    {
                        SetPropertyChangedEvent(headerElement);  
                        _address.Add(headerElement);
                    }
                }
            }
            else
            {
                foreach (var headerElement in address)
                {
                    _address.Add(headerElement);
                    SetPropertyChangedEvent(headerElement);
                }
            }
        }

        public Address()
        {
            _address = new List<HeaderElement>();
            _hashCode = null;
        }

        public Address(IEnumerable<HeaderElement> address)
            : this()
        {
            foreach (var headerElement in address)
            {
                _address.Add(headerElement);
                SetPropertyChangedEvent(headerElement);
            }
        }

        public Address(HeaderElement headerElement)
            : this()
        {
            _address.Add(headerElement);
            SetPropertyChangedEvent(headerElement);
        }

        /// <summary>
        /// Raised with this Address as the sender and "Address" as the property name, whatever
        /// element property changed.
        /// </summary>
        void HeaderElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _hashCode = null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Address)));
        }

        public int Count
        {
            get
            {
                return _address.Count;
            }
        }

        public IEnumerator<HeaderElement> GetEnumerator()
        {
            return _address.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _address.GetEnumerator();
        }

        /// <summary>
        /// A null element gets no handler, although the constructors still add it to the list.
        /// </summary>
        private void SetPropertyChangedEvent(HeaderElement headerElement)
        {
            if (headerElement != null)
            {
                headerElement.PropertyChanged += new PropertyChangedEventHandler(HeaderElement_PropertyChanged);
            }
        }

        public override bool Equals(object obj)
        {
            // Only an object of exactly the same runtime type can be equal, so an instance of a
            // subclass never equals a plain Address.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            // Equality first compares cached hashes, then the sorted element hashes, so element
            // order is ignored but a collision of the folded hash is not taken as equality.
            var other = obj as Address;
            if (this.GetHashCode() != other.GetHashCode() || Count != other.Count)
            {
                return false;
            }

            // The element hashes are compared as sorted multisets. Addresses {A, B} and {B, A} are
            // equal, but {A, A} and {A, B} are not, even though their counts match.
            return _address.Select(x => x.GetHashCode()).OrderBy(x => x)
                .SequenceEqual(other._address.Select(x => x.GetHashCode()).OrderBy(x => x));
        }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                // Sorting makes the hash independent of element order. For element hashes 7 and
                // -3, the joined text is "-3|7". Its MD5 bytes are read as a BigInteger, and that
                // number's own hash becomes the cached value.
                var hashcodes = _address.Select(x => x.GetHashCode()).OrderBy(x => x);
                var joined = String.Join("|", hashcodes);
                using (var provider = new MD5CryptoServiceProvider())
                {
                    var hashedBytes = provider.ComputeHash(Encoding.Default.GetBytes(joined));
                    var bigint = new BigInteger(hashedBytes);
                    _hashCode = bigint.GetHashCode();
                }
            }
            return _hashCode.Value;
        }
    }
}
