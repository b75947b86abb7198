/*
 * Models a header element that carries categorisations: at most one metric categorisation and a
 * set of dimension-member pairs, plus an axis label and code. CategorisationsWithInheritance
 * merges these with those of closed ancestors reached through Parent, so nearer headers override
 * farther ones. Its hash extends the base header hash and is stored in the shared HashCode cache,
 * which each class level overwrites in turn.
 */
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class ClosedHeaderElement : HeaderElement
    {
        public ClosedHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType, Address children, HeaderOrientation orientation, bool isAbstractHeader, IEnumerable<DimensionMemberPair> categorisations, MetricCategorisation metricCategorisation, IDictionary<string, string> axisLabel, string axisCode, string release, int dbID)
        : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, release, dbID)
        {
            IsAbstractHeader = isAbstractHeader;
            DimensionalCategorisations = categorisations;
            MetricCategorisation = metricCategorisation;
            AxisLabel = axisLabel;
            AxisCode = axisCode;
        }

        public bool IsAbstractHeader
        {
            get;
        }

        public IEnumerable<DimensionMemberPair> DimensionalCategorisations
        {
            get;
        }
        public MetricCategorisation MetricCategorisation
        {
            get;
        }

        public IDictionary<string, string> AxisLabel
        {
            get;
        }
        public string AxisCode
        {
            get;
        }

        /// <summary>
        /// Walks from this header up the Parent chain while each step is a ClosedHeaderElement,
        /// stopping at the first other type or at null. Only the nearest metric categorisation is
        /// kept, and for each DimensionID only the nearest pair. For example, this header with
        /// dimension 5 member A, under a parent with dimension 5 member B and dimension 7 member C,
        /// yields A and C. A new read-only list is built on every read.
        /// </summary>
        public IEnumerable<ClosedHeaderElementCategorisation> CategorisationsWithInheritance
        {
            get
            {
                var allCats = new List<ClosedHeaderElementCategorisation>();
                HeaderElement currentHeader = this;
                ClosedHeaderElement closedParent;

                while (currentHeader != null && currentHeader is ClosedHeaderElement)
                {
                    closedParent = currentHeader as ClosedHeaderElement;
                    if (closedParent.MetricCategorisation != null && !allCats.Any(cat => cat is MetricCategorisation))
                        allCats.Add(closedParent.MetricCategorisation);

                    foreach (var cat in closedParent.DimensionalCategorisations)
                    {
                        if (!allCats.Any(c => c is DimensionMemberPair && (c as DimensionMemberPair).DimensionID == cat.DimensionID))
                            allCats.Add(cat);
                    }

                    currentHeader = currentHeader.Parent as HeaderElement;
                }
                return allCats.AsReadOnly();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return GetHashCode() == ((ClosedHeaderElement)obj).GetHashCode();
        }

        /// <summary>
        /// base.GetHashCode() stores the header-level hash in the shared HashCode before this
        /// method overwrites it with the combined value, so the early return must stay ahead of the
        /// base call. Dimensional strings are sorted so that their input order does not change the
        /// result.
        /// </summary>
        public override int GetHashCode()
        {
            if (HashCode.HasValue) return HashCode.Value;
            var objs = new List<object>
            {
                base.GetHashCode(),
                IsAbstractHeader.ToString(),
            };
            if (MetricCategorisation != null) objs.Add(MetricCategorisation.ToString());
            objs.AddRange(DimensionalCategorisations.Select(d => d.ToString()).OrderBy(x => x));
            objs.Add(AxisCode); // for difference between bs.01 and bs.02 on columns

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
