/*
 * Represents an optional axis that has one ordinate and a semi-open categorisation, built the same
 * way as an open axis but with that categorisation in place of a typed one. The model-based
 * constructor wraps axis.SemiOpenCategorisation, builds the single OrdinateCode against this axis,
 * table, taxonomy and framework, and forwards the rest so the base classes set IsOptional and
 * derive the axis code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using System.Collections.Immutable;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    /// <summary>
    /// As with OpenAxis, whether the axis is optional comes from the caller, not from the model
    /// axis.
    /// </summary>
    public sealed class SemiOpenAxis
        : OptionalAxis, ISemiOpenAxis
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'SemiOpenAxis'.
        /// </summary>
        public SemiOpenAxis(M::Tables.ISemiOpenAxis axis,
                            M::Tables.ITable table,
                            M::ITaxonomy taxonomy,
                            M::IFramework framework,
                            bool isOptional)
            : this(new SemiOpenCategorisation(axis.SemiOpenCategorisation), // semiOpenCategorisation
                   new OrdinateCode(axis.Ordinate, axis, table, taxonomy, framework), // OrdinateCode
                   axis,
                   table,
                   taxonomy,
                   framework,
                   isOptional) { }

        /// <summary>
        /// Constructs an instance of an 'SemiOpenAxis'.
        /// </summary>
        public SemiOpenAxis(ISemiOpenCategorisation semiOpenCategorisation,
                            OrdinateCode ordinateCode,
                            M::Tables.ISemiOpenAxis axis,
                            M::Tables.ITable table,
                            M::ITaxonomy taxonomy,
                            M::IFramework framework,
                            bool isOptional)
            : base(axis, table, taxonomy, framework, isOptional)
        {
            SemiOpenCategorisation = semiOpenCategorisation;
            // Names the axis's one ordinate; this type has no ordinate set.
            OrdinateCode = ordinateCode;
        }

        #endregion Constructors

        #region Properties

        public ISemiOpenCategorisation SemiOpenCategorisation { get; }

        public OrdinateCode OrdinateCode { get; }

        #endregion Properties

    }
}
