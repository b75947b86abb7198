/*
 * Base for headers that form a tree. Each one holds a code, an orientation, an optional fact data
 * type and an Address of child headers, and it sets each child's Parent to itself. A nullable
 * HashCode caches the MD5-based hash and is cleared whenever the children address or the element
 * itself raises PropertyChanged. Derived classes extend the hash and write into this same cache.
 */
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public abstract class HeaderElement : Element, INotifyPropertyChanged
    {
        /// <summary>
        /// Wraps the source's children in a new Address; the main constructor then sets the Parent
        /// of every element that address enumerates to the copy.
        /// </summary>
        public HeaderElement(HeaderElement headerElementToCopy) : this(
            headerElementToCopy.Label,
            headerElementToCopy.Description,
            headerElementToCopy.Code,
            headerElementToCopy.IncludeInAddress,
            headerElementToCopy.FactDataType,
            new Address(headerElementToCopy.Children, true),
            headerElementToCopy.Orientation,
            headerElementToCopy.Release,
            headerElementToCopy.DatabaseID
            )
        { }

        public HeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType, Address children, HeaderOrientation orientation, string release, int dbID)
        : base(labels, descriptions, release, dbID)
        {
            Code = code;
            IncludeInAddress = includeInAddress;
            FactDataType = factDataType;
            Children = children;
            Orientation = orientation;
            Children = children;
            // Subscribing here keeps the cached hash in step with child changes. The element also
            // listens to its own event, so InvokePropertyChanged clears the cache too.
            Children.PropertyChanged += HeaderElement_PropertyChanged;
            PropertyChanged += HeaderElement_PropertyChanged;
            foreach (var c in Children)
            {
                c.Parent = this;
            }
            HashCode = null;
        }

        private void HeaderElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HashCode = null;
        }

        public bool IncludeInAddress
        {
            get;
        }

        public DataType? FactDataType
        {
            get;
        }
        public DataType? InheritedFactDataType
        {
            // Walks up through HeaderElement parents until one has a FactDataType. It returns null
            // if none has one or if the chain reaches a parent that is not a header.
            get => FactDataType ?? (Parent as HeaderElement)?.InheritedFactDataType;
        }

        public Address Children
        {
            get;
        }

        public string Code
        {
            get;
        }
        public HeaderOrientation Orientation
        {
            get;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        internal int? HashCode
        {
            get; set;
        }
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((HeaderElement)obj).GetHashCode();
        }

        /// <summary>
        /// Hashes the children, the orientation name and the code, joined with '|' and fed to MD5,
        /// then folds the digest into an int through BigInteger. The value stays cached until a
        /// PropertyChanged event clears it.
        /// </summary>
        public override int GetHashCode()
        {
            if (HashCode.HasValue) return HashCode.Value;
            var objs = new List<object>
            {
                Children.GetHashCode(),
                Orientation.ToString(),
                Code
            };
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var result =
            md5.ComputeHash(
                Encoding.Default.GetBytes(
                    string.Join("|", objs)));
                var code = new System.Numerics.BigInteger(result);
                HashCode = code.GetHashCode();
            }
            return HashCode.Value;
        }

        internal void InvokePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
