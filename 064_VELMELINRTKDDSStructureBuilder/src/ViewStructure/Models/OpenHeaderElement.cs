/*
 * Header element for an open axis, bound to a dimension and a domain by owner, code and ID, along
 * with the dimension's data type. Its hash extends the HeaderElement hash with the dimension and
 * domain owners and codes. Copy builds a fresh instance through the copy constructor.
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
    public class OpenHeaderElement : ContextHeaderElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Carries over every field and wraps the source's children in a new Address, so the copy
        /// does not reuse the source's Address instance.
        /// </summary>
        public OpenHeaderElement(OpenHeaderElement openHeaderElementToCopy) : this(
             openHeaderElementToCopy.Label,
             openHeaderElementToCopy.Description,
             openHeaderElementToCopy.Code,
             openHeaderElementToCopy.IncludeInAddress,
             openHeaderElementToCopy.FactDataType,
             new Address(openHeaderElementToCopy.Children, true),
             openHeaderElementToCopy.Orientation,
             openHeaderElementToCopy.DimensionOwner,
             openHeaderElementToCopy.DimensionCode,
             openHeaderElementToCopy.DimensionDataType,
             openHeaderElementToCopy.DimensionID,
             openHeaderElementToCopy.DomainOwner,
             openHeaderElementToCopy.DomainCode,
             openHeaderElementToCopy.DomainID,
             openHeaderElementToCopy.Release,
            openHeaderElementToCopy.DatabaseID)
        { }

        /// <summary>
        /// Stores the dimension and domain fields after the base constructor has set up the
        /// children, the Parent links and the event handlers.
        /// </summary>
        public OpenHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType, Address children, HeaderOrientation orientation, string dimensionOwner, string dimensionCode, DataType dimensionDataType, int dimensionID, string domainOwner, string domainCode, int domainID, string release, int dbID)
        : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, release, dbID)
        {
            DimensionOwner = dimensionOwner;
            DimensionCode = dimensionCode;
            DimensionDataType = dimensionDataType;
            DimensionID = dimensionID;
            DomainOwner = domainOwner;
            DomainCode = domainCode;
            DomainID = domainID;
        }

        public string DimensionOwner
        {
            get;
        }
        public string DimensionCode
        {
            get;
        }
        public int DimensionID
        {
            get;
        }
        public string DomainOwner
        {
            get;
        }
        public string DomainCode
        {
            get;
        }
        public int DomainID
        {
            get;
        }
        public DataType DimensionDataType
        {
            get;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((OpenHeaderElement)obj).GetHashCode();
        }

        /// <summary>
        /// Only owners and codes enter the hash; the IDs and DimensionDataType do not, so two
        /// headers that differ only in those compare equal. The base call stores the header-level
        /// hash in the shared HashCode before this method overwrites it.
        /// </summary>
        public override int GetHashCode()
        {
            if (HashCode.HasValue) return HashCode.Value; var objs =
                    new List<object>
                {
                    base.GetHashCode(),
                    DimensionOwner,
                    DimensionCode,
                    DomainOwner,
                    DomainCode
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

        /// <summary>
        /// Returns a new instance through the copy constructor, so the copy has its own Address and
        /// starts with no cached hash.
        /// </summary>
        public OpenHeaderElement Copy()
        {
            return new OpenHeaderElement(this);
        }
    }
}
