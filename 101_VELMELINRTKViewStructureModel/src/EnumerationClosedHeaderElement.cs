/*
 * Extends a closed header element with a fixed set of selectable members and the currently
 * selected one. Two objects of the same runtime type are equal when their hash codes match. The
 * hash is an MD5 digest over the base class hash, the sorted member strings and the selected
 * member. It is cached in the HashCode property shared with HeaderElement; changing SelectedMember
 * raises PropertyChanged, which that class handles by clearing the cache.
 */
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public class EnumerationClosedHeaderElement : ClosedHeaderElement, IEnumerationClosedHeaderElement
    {
        private IMemberElement selectedMember;

        /// <summary>
        /// The copy wraps the children in a new Address built from the source's children, but
        /// shares the member collection, categorisations and labels with the source.
        /// </summary>
        public EnumerationClosedHeaderElement(EnumerationClosedHeaderElement enumerationClosedHeaderElementToCopy) : this(enumerationClosedHeaderElementToCopy.Label,
            enumerationClosedHeaderElementToCopy.Description, enumerationClosedHeaderElementToCopy.Code, enumerationClosedHeaderElementToCopy.IncludeInAddress,
            enumerationClosedHeaderElementToCopy.FactDataType, new Address(enumerationClosedHeaderElementToCopy.Children, true), enumerationClosedHeaderElementToCopy.Orientation,
            enumerationClosedHeaderElementToCopy.IsAbstractHeader, enumerationClosedHeaderElementToCopy.DimensionalCategorisations, enumerationClosedHeaderElementToCopy.MetricCategorisation,
            enumerationClosedHeaderElementToCopy.AxisLabel, enumerationClosedHeaderElementToCopy.AxisCode, enumerationClosedHeaderElementToCopy.Members,
            enumerationClosedHeaderElementToCopy.DatabaseID)
        {

        }

        public EnumerationClosedHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress,
                DataType? factDataType, Address children,
                HeaderOrientation orientation, bool isAbstractHeader, IReadOnlyCollection<IDimensionMemberPair> categorisations, IMetricCategorisation metCat, IDictionary<string, string> axisLabel,
                string axisCode, IReadOnlyCollection<IMemberElement> members, int dbID) :
            base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, isAbstractHeader, categorisations, metCat, axisLabel, axisCode, dbID)
        {
            Members = members;
        }

        public IReadOnlyCollection<IMemberElement> Members { get; }

        public IMemberElement SelectedMember
        {
            get
            {
                return selectedMember;
            }
            set
            {
                selectedMember = value;
                InvokePropertyChanged("SelectedMember");
            }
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

            // Two elements of the same type with equal hash codes count as equal, so anything that
            // changes the hash also changes equality.
            return GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (HashCode.HasValue)
            {
                return HashCode.Value;
            }

            var list = new List<object>();

            list.Add(base.GetHashCode());

            // Sorting the member strings makes the hash independent of member order; with base
            // hash 7 and members X_A:m2 and X_A:m1, the joined text is 7|X_A:m1|X_A:m2.
            list.AddRange(Members.Select(m => m.ToString()).OrderBy(x => x));

            if (SelectedMember != null)
            {
                list.Add(SelectedMember.ToString());
            }

            using (var md5HashGenerator = new MD5CryptoServiceProvider())
            {
                // The MD5 digest of the joined text is read as a BigInteger and folded to an int
                // by that BigInteger's own GetHashCode.
                var hash = md5HashGenerator.ComputeHash(Encoding.Default.GetBytes(string.Join("|", list)));
                var bigInteger = new BigInteger(hash);

                HashCode = bigInteger.GetHashCode();
            }

            return HashCode.Value;
        }
    }
}
