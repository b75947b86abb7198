/*
 * Copies a DPM owner into an immutable DTO identified by its OwnerCode. The copying constructor
 * turns the owner and each parent into OwnerCode values and passes them, with the owner's Code as
 * QName, to the field-by-field constructor. Equality, hashing and ToString use OwnerCode alone.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.DTO.Model.Concepts
{
    public sealed class Owner : IOwner, IDTOObject, IOwnerCodeProvider, IQNameProvider, IEquatable<Owner>
    {
        /// <summary>
        /// Select is deferred, so each enumeration of ParentOwnerCodes reads owner.Parents again
        /// and builds new OwnerCode objects.
        /// </summary>
        public Owner(VELMELIN.DPM.Model.Concepts.IOwner owner) : this(new OwnerCode(owner),
                                                         owner.Copyright,
                                                         owner.Location,
                                                         owner.Name,
                                                         owner.Parents.Select(x => new OwnerCode(x)),
                                                         owner.Code)
        { }

        public Owner(OwnerCode ownerCode,
                     string copyright,
                     string location,
                     string name,
                     IEnumerable<OwnerCode> parentOwnerCodes,
                     QName qname)
        {
            Copyright = copyright;
            Location = location;
            Name = name;
            OwnerCode = ownerCode;
            ParentOwnerCodes = parentOwnerCodes;
            QName = qname;
        }

        public string Copyright { get; }

        public string Location { get; }

        public string Name { get; }

        public OwnerCode OwnerCode { get; }

        public QName QName { get; }

        public IEnumerable<OwnerCode> ParentOwnerCodes { get; }

        /// <summary>
        /// This is an explicit implementation, so OwnerCode is seen as Code only through
        /// IDTOObject.
        /// </summary>
        IDTOCode IDTOObject.Code => OwnerCode;

        public override bool Equals(object obj)
        {
            return obj is Owner owner 
                && obj.GetHashCode() == GetHashCode()
                && owner.OwnerCode == OwnerCode;
        }

        public bool Equals(Owner owner)
        {
            // Same rule as Equals(object), with null giving false.
            return owner is not null 
                && owner.GetHashCode() == GetHashCode()
                && owner.OwnerCode == OwnerCode;
        }

        public override int GetHashCode()
        {
            return OwnerCode.GetHashCode();
        }

        public override string ToString()
        {
            return OwnerCode.ToString();
        }
    }
}
