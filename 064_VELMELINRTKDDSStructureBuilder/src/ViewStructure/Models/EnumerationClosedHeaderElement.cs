/*
 * Closed header that offers a list of members and tracks one selected member. Setting
 * SelectedMember raises PropertyChanged, which the HeaderElement base handles by clearing the
 * cached hash. The next GetHashCode therefore includes the new selection.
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
    public class EnumerationClosedHeaderElement : ClosedHeaderElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for SelectedMember; it stays null until a member is selected.
        /// </summary>
        private MemberElement selectedMember;

        /// <summary>
        /// Copies field by field, wrapping the children in a new Address and reusing the same
        /// Members sequence. SelectedMember is not carried over, so the copy starts with no member
        /// selected.
        /// </summary>
        public EnumerationClosedHeaderElement(EnumerationClosedHeaderElement enumerationClosedHeaderElementToCopy) : this(
            enumerationClosedHeaderElementToCopy.Label,
            enumerationClosedHeaderElementToCopy.Description,
            enumerationClosedHeaderElementToCopy.Code,
            enumerationClosedHeaderElementToCopy.IncludeInAddress,
            enumerationClosedHeaderElementToCopy.FactDataType,
            new Address(enumerationClosedHeaderElementToCopy.Children, true),
            enumerationClosedHeaderElementToCopy.Orientation,
            enumerationClosedHeaderElementToCopy.IsAbstractHeader,
            enumerationClosedHeaderElementToCopy.DimensionalCategorisations,
            enumerationClosedHeaderElementToCopy.MetricCategorisation,
            enumerationClosedHeaderElementToCopy.AxisLabel,
            enumerationClosedHeaderElementToCopy.AxisCode,
            enumerationClosedHeaderElementToCopy.Members,
            enumerationClosedHeaderElementToCopy.Release,
            enumerationClosedHeaderElementToCopy.DatabaseID
            )
        { }

        public EnumerationClosedHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType, Address children, HeaderOrientation orientation, bool isAbstractHeader, IEnumerable<DimensionMemberPair> categorisations, MetricCategorisation metCat, IDictionary<string, string> axisLabel, string axisCode, IEnumerable<MemberElement> members, string release, int dbID)
        : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, isAbstractHeader, categorisations, metCat, axisLabel, axisCode, release, dbID)

        {
            Members = members;
        }

        public IEnumerable<MemberElement> Members
        {
            get;
        }

        public MemberElement SelectedMember
        {
            get => selectedMember;
            // Assigning the same member again still raises the event and clears the hash cache.
            set
            {
                selectedMember = value;
                InvokePropertyChanged("SelectedMember");
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((EnumerationClosedHeaderElement)obj).GetHashCode();
        }

        /// <summary>
        /// Combines the closed-header hash with the sorted member codes and, when one is set, the
        /// selected member's code. As in ClosedHeaderElement, each base call overwrites the shared
        /// HashCode before this level stores its own value. For example, changing the selection
        /// from none to one member adds one more '|'-joined part, so the result changes.
        /// </summary>
        public override int GetHashCode()
        {
            if (HashCode.HasValue) return HashCode.Value;
            var objs = new List<object>
            {
                base.GetHashCode()
            };
            objs.AddRange(Members.Select(m => m.ToString()).OrderBy(x => x));
            if (SelectedMember != null)
                objs.Add(SelectedMember.ToString());

            using (var md5 = new MD5CryptoServiceProvider())
            {
                var result = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", objs)));
                var code = new System.Numerics.BigInteger(result);
                HashCode = code.GetHashCode();
            }
            return HashCode.Value;
        }
    }
}
