/*
 * A closed header element extends HeaderElement with an abstract flag, dimensional and metric
 * categorisations, and an axis label and code. CategorisationsWithInheritance gathers
 * categorisations up the chain of closed parents, letting the nearest element win.
 * CurrentLangAxisLabel picks the axis label for the first matching current language. The hash adds
 * these fields to the base hash and caches it in the inherited HashCode property, and Equals
 * compares hashes only.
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
    public class ClosedHeaderElement : HeaderElement, IClosedHeaderElement
    {
        public ClosedHeaderElement(
            IReadOnlyDictionary<string, string> labels,
            IReadOnlyDictionary<string, string> descriptions,
            string code,
            bool includeInAddress,
            DataType? factDataType,
            IAddress children,
            HeaderOrientation orientation,
            bool isAbstractHeader,
            IReadOnlyCollection<IDimensionMemberPair> categorisations,
            IMetricCategorisation metricCategorisation,
            IDictionary<string, string> axisLabel,
            string axisCode,
            int dbID)
            : base(
                  labels,
                  descriptions,
                  code,
                  includeInAddress,
                  factDataType,
                  children,
                  orientation,
                  dbID)
        {
            IsAbstractHeader = isAbstractHeader;
            DimensionalCategorisations = categorisations;
            MetricCategorisation = metricCategorisation;
            AxisLabel = axisLabel;
            AxisCode = axisCode;
        }

        #region IClosedHeaderElement implemntation

        public bool IsAbstractHeader { get; }

        public IReadOnlyCollection<IDimensionMemberPair> DimensionalCategorisations { get; }

        public IMetricCategorisation MetricCategorisation { get; }

        public IDictionary<string, string> AxisLabel { get; }
        public string AxisCode { get; }

        public string CurrentLangAxisLabel
        {
            get
            {
                // Languages are tried in CurrentLanguage order, so with languages fr then en and
                // only an en label, the en label is returned; the result is null when none match.
                foreach (string language in CurrentLanguage)
                {
                    if (AxisLabel.ContainsKey(language))
                    {
                        return AxisLabel[language];
                    }
                }

                return null;
            }
        }

        public IReadOnlyCollection<IClosedHeaderElementCategorisation> CategorisationsWithInheritance
        {
            get
            {
                List<IClosedHeaderElementCategorisation> categorisations = new List<IClosedHeaderElementCategorisation>();
                IHeaderElement head = this;

                // Walks from this element through Parent until it reaches null or a header that is
                // not an IClosedHeaderElement, so categorisations are not taken from above such a
                // header.
                while (head != null && head is IClosedHeaderElement)
                {
                    IClosedHeaderElement closed = head as IClosedHeaderElement;

                    // Multiple definitions of the same MetricCategorisation should not be allowed, so the first one is kept and the others are removed
                    if (closed.MetricCategorisation != null)
                    {
                        // Nearer elements are visited first, so the closest metric categorisation
                        // is kept; the test looks for the concrete MetricCategorisation type.
                        if (!categorisations.Any(cat => cat is MetricCategorisation))
                        {
                            categorisations.Add(closed.MetricCategorisation);
                        }
                    }

                    // Same for DimensionMemberPairs
                    foreach (var cat in closed.DimensionalCategorisations)
                    {
                        // A dimension is kept from the nearest element defining it: if this
                        // element maps dimension 5 to member A and its parent maps 5 to B and 7 to
                        // C, the result holds A and C.
                        if (!categorisations.Any(c => c is DimensionMemberPair && (c as DimensionMemberPair).DimensionID == cat.DimensionID))
                        {
                            categorisations.Add(cat);
                        }
                    }
                    head = (head.Parent) as IHeaderElement;
                }

                return categorisations.AsReadOnly();
            }
        }

        #endregion IClosedHeaderElement implemntation

        #region HashCode and Equality

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Equality requires the exact runtime type and equal hashes.
            return GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (HashCode.HasValue)
            {
                return HashCode.Value;
            }

            List<object> dataToHash = new List<object>();
            // Starts from the base element hash, so the inherited fields still take part.
            dataToHash.Add(base.GetHashCode());
            dataToHash.Add(IsAbstractHeader.ToString());

            if (MetricCategorisation != null)
                dataToHash.Add(MetricCategorisation.ToString());

            // Dimensional categorisation strings are sorted so their order does not change the
            // hash; AxisLabel is not among the values added here.
            dataToHash.AddRange(DimensionalCategorisations.Select(d => d.ToString()).OrderBy(x => x));
            dataToHash.Add(AxisCode);

            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                var res = md5.ComputeHash(Encoding.Default.GetBytes(string.Join("|", dataToHash)));
                var hashBigInt = new BigInteger(res);
                HashCode = hashBigInt.GetHashCode();
            }

            return HashCode.Value;
        }

        #endregion HashCode and Equality
    }
}
