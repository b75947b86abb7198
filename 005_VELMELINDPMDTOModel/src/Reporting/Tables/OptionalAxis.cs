/*
 * Adds to Axis a flag marking the axis as optional, supplied by the creating code rather than read
 * from the model axis; open and semi-open axes derive from it.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public abstract class OptionalAxis
        : Axis, IOptionalAxis
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'OptionalAxis'.
        /// </summary>
        protected OptionalAxis(M::Tables.IAxis axis,
                               M::Tables.ITable table,
                               M::ITaxonomy taxonomy,
                               M::IFramework framework,
                               bool isOptional)
            : base(axis, table, taxonomy, framework)
        {
            // Set after Axis has built the axis code, and kept unchanged afterwards.
            IsOptional = isOptional;
        }

        #endregion Constructors

        #region Properties

        public bool IsOptional { get; }

        #endregion Properties

    }
}
