/*
 * Converts a model ordinate into an immutable transfer object: its own code, the codes of its
 * child ordinates, its dimensional and metric categorisations, and its abstract flag, order, level
 * and raw code. The model-based constructor builds every OrdinateCode with the same axis, table,
 * taxonomy and framework, so children are coded in their parent's context, and then delegates to
 * the explicit constructor, which freezes the collections.
 */
using C = VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.DTO.Model.Concepts;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting;
using D = VELMELIN.DPM.Model.Dictionary;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public sealed class Ordinate
        : CodedConcept<OrdinateCode>, IOrdinate
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'Ordinate'.
        /// </summary>
        public Ordinate(M::Tables.IOrdinate ordinate,
                        D::Domains.IMetricDomain metricDomain,
                        M::Tables.IAxis axis,
                        M::Tables.ITable table,
                        M::ITaxonomy taxonomy,
                        M::IFramework framework)
            : this(ordinate, // ordinate
                   from x in ordinate.ChildOrdinates select new OrdinateCode(x, axis, table, taxonomy, framework), // childOrdinateCodes
                   from x in ordinate.DimensionalCategorizations select new ExplicitCategorisation(x), // dimensionalCategorizations
                   (ordinate.MetricCategorisation == null) || (metricDomain == null) ? // metricCategorization
                            null :
                            new MetricCategorisation(ordinate.MetricCategorisation),
                   ordinate.IsAbstract, // isAbstract
                   ordinate.Order, // order
                   ordinate.Level, // level
                   new OrdinateCode(ordinate, axis, table, taxonomy, framework), // stronglyTypedCode
                   ordinate.Code) { }

        /// <summary>
        /// Constructs an instance of an 'Ordinate'.
        /// </summary>
        public Ordinate(M::Tables.IOrdinate ordinate,
                        IEnumerable<OrdinateCode> childOrdinateCodes,
                        IEnumerable<IExplicitCategorisation> dimensionalCategorizations,
                        IMetricCategorisation metricCategorisation,
                        bool isAbstract,
                        int order,
                        int level,
                        OrdinateCode ordinateCode,
                        C::CellCode cellCode)
            : base(ordinateCode, ordinate)
        {
            // Children are referenced by code, not by object; the set keeps no source order and
            // holds each equal code once.
            ChildOrdinateCodes = childOrdinateCodes.ToImmutableHashSet();
            // Each model dimensional categorisation is wrapped in an ExplicitCategorisation when
            // this query runs here.
            DimensionalCategorizations = dimensionalCategorizations.ToImmutableHashSet();
            // Null when the model ordinate has no metric categorisation or when the caller passed
            // a null metricDomain; metricDomain is used only for that null check, so a non-null
            // domain keeps the categorisation unchanged.
            MetricCategorisation = metricCategorisation;
            IsAbstract = isAbstract;
            Order = order;
            Level = level;
            // Raw code taken from ordinate.Code, kept next to the qualified OrdinateCode.
            CellCode = cellCode;
        }

        #endregion Constructors

        #region Properties

        public OrdinateCode OrdinateCode => StronglyTypedCode;

        public C::CellCode CellCode { get; }

        public IEnumerable<OrdinateCode> ChildOrdinateCodes { get; }

        public IEnumerable<IExplicitCategorisation> DimensionalCategorizations { get; }

        public IMetricCategorisation MetricCategorisation { get; }

        public bool IsAbstract { get; }

        public int Order { get; }

        public int Level { get; }

        #endregion Properties

    }
}
