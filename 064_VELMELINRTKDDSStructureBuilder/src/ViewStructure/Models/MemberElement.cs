/*
 * Node in a tree of dimension members, carrying member, dimension and domain identities, an
 * abstract flag and an indent level. CrtMemberCode is its textual identity: it serves as ToString,
 * feeds the hash, and is what enumeration headers hash for their member lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class MemberElement : Element
    {
        /// <summary>
        /// Cached hash; nothing in this class clears it after it is first computed.
        /// </summary>
        private int? hashCode;

        public MemberElement(Dictionary<string, string> labels, Dictionary<string, string> descriptions, string memberCode, string memberOwner, string dimensionCode, string dimensionOwner, int dimensionID, string domainCode, string domainOwner, int domainID, bool isAbstractHeader, int level, IEnumerable<MemberElement> children, string release, int dbID) : base(labels, descriptions, release, dbID)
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
            // Children must be non-null; each child's Parent is pointed at this member.
            foreach (var c in Children)
            {
                c.Parent = this;
            }
            hashCode = null;
        }

        public string MemberCode
        {
            get;
        }
        public string MemberOwner
        {
            get;
        }
        public string DimensionCode
        {
            get;
        }
        public string DimensionOwner
        {
            get;
        }
        public int DimensionID
        {
            get;
        }
        public string DomainCode
        {
            get;
        }
        public string DomainOwner
        {
            get;
        }
        public int DomainID
        {
            get;
        }
        public bool IsAbstractHeader
        {
            get;
        }
        public int Level
        {
            get;
        }

        public string CrtMemberCode
        {
            get
            {
                // Owner prefixes appear once when the owners are equal and twice otherwise. Member
                // owner A, domain owner B, domain code D and member code m give A_B_D:m, while B,
                // B, D and m give B_D:m.
                if (MemberOwner != DomainOwner)
                    return $"{MemberOwner}_{DomainOwner}_{DomainCode}:{MemberCode}";
                return $"{DomainOwner}_{DomainCode}:{MemberCode}";
            }
        }

        public override string PresentationLabel
        {
            // Indents the base label by one space per level, so level 2 gives two leading spaces;
            // a negative Level makes the string constructor throw.
            get => $"{new string(' ', Level)}{base.PresentationLabel}";
        }

        public IEnumerable<MemberElement> Children
        {
            get;
        }

        public override string ToString()
        {
            return CrtMemberCode;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((MemberElement)obj).GetHashCode();
        }

        /// <summary>
        /// Joins this member's code with the sorted hash strings of its children, so the result
        /// depends on the whole subtree but not on child order. It then folds an MD5 digest to an
        /// int.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode != null) return hashCode.Value;
            var objs = new List<object>
            {
                ToString(),
            };

            objs.AddRange(Children.Select(c => c.GetHashCode().ToString()).OrderBy(x => x));
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var result = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", objs)));
                var code = new System.Numerics.BigInteger(result);
                hashCode = code.GetHashCode();
            }
            return hashCode.Value;
        }
    }
}
