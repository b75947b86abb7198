/*
 * Represents an optional axis that has one ordinate and a typed categorisation instead of an
 * ordinate list. The model-based constructor wraps the model's typed categorisation, builds the
 * single OrdinateCode against this axis, and forwards the model objects and the optional flag so
 * OptionalAxis and Axis can set IsOptional and derive the axis code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using System.Collections.Immutable;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    /// <summary>
    /// The optional flag is not read from the model axis; the caller supplies it.
    /// </summary>
    public sealed class OpenAxis
        : OptionalAxis, IOpenAxis
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'OpenAxis'.
        /// </summary>
        public OpenAxis(M::Tables.IOpenAxis axis,
                        M::Tables.ITable table,
                        M::ITaxonomy taxonomy,
                        M::IFramework framework,
                        bool isOptional)
            : this(new TypedCategorisation(axis.TypedCategorisation), // typedCategorisation
                   new OrdinateCode(axis.Ordinate, axis, table, taxonomy, framework), // OrdinateCode
                   axis,
                   table,
                   taxonomy,
                   framework,
                   isOptional) { }

        /// <summary>
        /// Constructs an instance of an 'OpenAxis'.
        /// </summary>
        public OpenAxis(ITypedCategorisation typedCategorisation,
                        OrdinateCode ordinateCode,
                        M::Tables.IOpenAxis axis,
                        M::Tables.ITable table,
                        M::ITaxonomy taxonomy,
                        M::IFramework framework,
                        bool isOptional)
            : base(axis, table, taxonomy, framework, isOptional)
        {
            TypedCategorisation = typedCategorisation;
            // Built from axis.Ordinate together with the axis itself, so it names the one ordinate
            // within this axis and table.
            OrdinateCode = ordinateCode;
        }

        #endregion Constructors

        #region Properties

        public ITypedCategorisation TypedCategorisation { get; }

        public OrdinateCode OrdinateCode { get; }

        #endregion Properties

    }
}
