/*
 * Models a member of a hierarchical member list, with member, dimension and domain identifiers, a
 * level used to indent its label, and child members that are linked back to it as parent. Its text
 * form and hash are built from a composite member code. Equality compares the hashes of objects of
 * the same runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public class MemberElement : Element, IMemberElement
    {
        /// <summary>
        /// Computed once and then kept; nothing in this class clears it.
        /// </summary>
        private int? hashCode = null;

        public MemberElement(Dictionary<string, string> labels, Dictionary<string, string> descriptions, string memberCode, string memberOwner, string dimensionCode,
                string dimensionOwner, int dimensionID, string domainCode, string domainOwner, int domainID, bool isAbstractHeader, int level,
                IReadOnlyCollection<IMemberElement> children, int dbID) : base(labels, descriptions, dbID)
        {
            Children = children;
            MemberCode = memberCode;
            MemberOwner = memberOwner;
            DimensionCode = dimensionCode;
            DimensionOwner = dimensionOwner;
            DomainCode = domainCode;
            DomainOwner = domainOwner;
            IsAbstractHeader = isAbstractHeader;
            Level = level;
            DimensionID = dimensionID;
            DomainID = domainID;

            // Each child must be a MemberElement, since its Parent is set through that cast.
            foreach (var child in Children)
            {
                (child as MemberElement).Parent = this;
            }

            hashCode = null;
        }

        public string MemberCode { get; }
        public string MemberOwner { get; }
        public string DimensionCode { get; }
        public string DimensionOwner { get; }
        public int DimensionID { get; }
        public string DomainCode { get; }
        public string DomainOwner { get; }
        public int DomainID { get; }
        public bool IsAbstractHeader { get; }
        public int Level { get; }
        /// <summary>
        /// Owner X, domain owner Y, domain B and member m1 give X_Y_B:m1; when the member and
        /// domain owners are both X, the result is X_B:m1.
        /// </summary>
        public string CrtMemberCode => MemberOwner != DomainOwner ? $"{MemberOwner}_{DomainOwner}_{DomainCode}:{MemberCode}" : $"{DomainOwner}_{DomainCode}:{MemberCode}";
        /// <summary>
        /// Indents the label by one space per level, so level 2 gives two leading spaces.
        /// </summary>
        public override string PresentationLabel => new string(' ', Level) + CurrentLanguageLabel;
        public IReadOnlyCollection<IMemberElement> Children { get; }

        public override string ToString()
        {
            return CrtMemberCode;
        }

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
            if (hashCode.HasValue)
            {
                return hashCode.Value;
            }

            var list = new List<object>();

            list.Add(ToString());
            // Child hashes are computed recursively and sorted as strings, so the result does not
            // depend on child order.
            list.AddRange(Children.Select(c => c.GetHashCode().ToString()).OrderBy(x => x));

            using (var md5HashGenerator = new MD5CryptoServiceProvider())
            {
                var hash = md5HashGenerator.ComputeHash(Encoding.Default.GetBytes(string.Join("|", list)));
                var bigInteger = new BigInteger(hash);

                hashCode = bigInteger.GetHashCode();
            }

            return hashCode.Value;
        }
    }
}
