/*
 * Models an open header element whose allowed values form a tree of MemberElement objects. The
 * constructors store the members and also keep a flattened, parents-first copy of the tree, and
 * Copy goes through the copying constructor. Equality is decided by comparing hashes. The hash
 * combines the base element's hash with the members' hashes, is digested with MD5, and is stored
 * in the HashCode property the first time it is computed.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Numerics;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class SemOpenHeaderElement : ContextHeaderElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Children are copied through Address with createDeepCopy set, while Members is passed on as the
        /// same sequence rather than rebuilt.
        /// </summary>
        public SemOpenHeaderElement(SemOpenHeaderElement semOpenHeaderElementToCopy)
        : this
        (
            semOpenHeaderElementToCopy.Label,
            semOpenHeaderElementToCopy.Description,
            semOpenHeaderElementToCopy.Code,
            semOpenHeaderElementToCopy.IncludeInAddress,
            semOpenHeaderElementToCopy.FactDataType,
            new Address(semOpenHeaderElementToCopy.Children, createDeepCopy: true),
            semOpenHeaderElementToCopy.Orientation,
            semOpenHeaderElementToCopy.Members,
            semOpenHeaderElementToCopy.Release,
            semOpenHeaderElementToCopy.DatabaseID
        )
        { }

        public SemOpenHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress,
            DataType? factDataType, Address children, HeaderOrientation orientation, IEnumerable<MemberElement> members, string release, int dbID)
        : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, release, dbID)
        {
            Members = members;
            // flatMembers holds every member of the tree, each parent before its children, as
            // built by flattenMemberElementHierarchy.
            flatMembers = flattenMemberElementHierarchy(Members);
        }

        public IEnumerable<MemberElement> Members { get; }

        private IEnumerable<MemberElement> flatMembers;

        /// <summary>
        /// Returns a separate element built by the copying constructor above.
        /// </summary>
        public SemOpenHeaderElement Copy()
        {
            return new SemOpenHeaderElement(this);
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a subclass instance never equals a
            // SemOpenHeaderElement. Past that check, only the two hash codes are compared.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == (obj as SemOpenHeaderElement).GetHashCode();
        }

        public override int GetHashCode()
        {
            // After the first call, the stored value is returned directly without hashing again.
            if (HashCode != null)
                return (int)HashCode;

            List<object> hashingObjects = new List<object>();
            hashingObjects.Add(base.GetHashCode());
            // Member hashes are turned into strings and sorted, so member order does not change
            // the result. For example, base hash 42 with member hashes 7 and 13 joins to
            // "42|13|7".
            hashingObjects.AddRange(
                Members
                .Select(m => m.GetHashCode().ToString())
                .OrderBy(x => x)
                .ToList()
                );

            using (var md5 = new MD5CryptoServiceProvider())
            {
                // The 16-byte MD5 digest is read as a BigInteger, whose own GetHashCode folds it
                // into an int.
                byte[] computedHash = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", hashingObjects)));
                BigInteger hashBigInt = new BigInteger(computedHash);
                HashCode = hashBigInt.GetHashCode();
            }
            return (int)HashCode;
        }

        private List<MemberElement> flattenMemberElementHierarchy(IEnumerable<MemberElement> membersCollection)
        {
            // Walks the tree depth-first in pre-order. For example, member A with child B (which
            // has child C), followed by member D, flattens to A, B, C, D.
            List<MemberElement> flattened = new List<MemberElement>();
            foreach (var member in membersCollection)
            {
                flattened.Add(member);
                if (member.Children.Any())
                    flattened.AddRange(flattenMemberElementHierarchy(member.Children));
            }
            return flattened;
        }
    }
}
