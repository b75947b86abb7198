/*
 * Base for table header elements: holds the code, orientation, fact data type and child headers,
 * links each child back to its parent, and carries the data rows and column bound to it, which are
 * not serialized. Equality is by runtime type and by an MD5-based hash over the children,
 * orientation and code, cached in HashCode. The element listens to its own PropertyChanged and to
 * that of its children collection, clearing the cache on any change. It subscribes again after
 * deserialization, since handlers are not serialized.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [System.Serializable]
    public abstract class HeaderElement : Element, IHeaderElement
    {
        [NonSerialized]
        private IList<IDDSRow> ddsRows;

        [NonSerialized]
        private IDDSColumn ddsColumn;

        public HeaderElement(HeaderElement headerElementToCopy) : this(headerElementToCopy.Label, headerElementToCopy.Description, headerElementToCopy.Code,
            headerElementToCopy.IncludeInAddress, headerElementToCopy.FactDataType, new Address(headerElementToCopy.Children, true), headerElementToCopy.Orientation, headerElementToCopy.DatabaseID)
        { }

        public HeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType,
                IAddress children, HeaderOrientation orientation, int dbID) : base(labels, descriptions, dbID)
        {
            Code = code;
            IncludeInAddress = includeInAddress;
            FactDataType = factDataType;
            Children = children;
            Orientation = orientation;
            Children = children;

            ((INotifyPropertyChanged)Children).PropertyChanged += HeaderElement_PropertyChanged;
            // The children collection is cast to INotifyPropertyChanged above, so it must
            // implement that interface or construction throws; both subscriptions clear the cached
            // hash whenever this element or its children report a change.
            PropertyChanged += HeaderElement_PropertyChanged;

            // Each child must be a HeaderElement, since its Parent is set through that cast; this
            // back link is what lets InheritedFactDataType walk upward.
            foreach (var child in Children)
            {
                (child as HeaderElement).Parent = this;
            }

            HashCode = null;
        }

        private void HeaderElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HashCode = null;
        }

        public bool IncludeInAddress { get; }
        public DataType? FactDataType { get; }

        /// <summary>
        /// Walks up the parent chain to the first element that has a fact data type. A child with
        /// none under a parent that has one returns the parent's type, and a chain with none at all
        /// returns null.
        /// </summary>
        public DataType? InheritedFactDataType
        {
            get
            {
                if(FactDataType != null)
                {
                    return FactDataType.Value;
                }

                if(!(Parent is IHeaderElement hE))
                {
                    return null;
                }

                return hE.InheritedFactDataType;
            }
        }

        public IAddress Children { get; }
        public string Code { get; }
        public HeaderOrientation Orientation { get; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers are not serialized, so a deserialized copy (TableStructure.Copy) subscribes
        /// again as the constructor does.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            ((INotifyPropertyChanged)Children).PropertyChanged += HeaderElement_PropertyChanged;
            PropertyChanged += HeaderElement_PropertyChanged;
        }

        public IList<IDDSRow> DDSRows
        {
            get
            {
                // Created on first read, so the getter never returns null, including after
                // deserialization.
                if (ddsRows == null)
                {
                    ddsRows = new List<IDDSRow>();
                }

                return ddsRows;
            }
            set
            {
                ddsRows = value;
                InvokePropertyChanged("DDSRows");
            }
        }

        public IDDSColumn DDSColumn
        {
            get
            {
                return ddsColumn;
            }

            set
            {
                ddsColumn = value;
                InvokePropertyChanged("DDSColumn");
            }
        }

        /// <summary>
        /// Internal so that subclasses share one cache; null means the hash must be computed again
        /// on the next call.
        /// </summary>
        internal int? HashCode { get; set; } = null;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            return GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (HashCode.HasValue)
            {
                return HashCode.Value;
            }

            // The hashed text is the children's hash, the orientation name and the code joined by
            // pipes, so all three feed the result.
            var list = new List<object>();

            list.Add(Children.GetHashCode());

            list.Add(Orientation.ToString());

            list.Add(Code);

            using (var md5HashGenerator = new MD5CryptoServiceProvider())
            {
                var hash = md5HashGenerator.ComputeHash(Encoding.Default.GetBytes(string.Join("|", list)));
                var bigInteger = new BigInteger(hash);

                HashCode = bigInteger.GetHashCode();
            }

            return HashCode.Value;
        }

        internal void InvokePropertyChanged(string name)
        {
            // Raising the event also runs this element's own handler, which clears the cached
            // hash.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
