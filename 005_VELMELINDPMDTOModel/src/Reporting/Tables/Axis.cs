/*
 * Base for table axes: turns a model axis, with its table, taxonomy and framework, into an
 * AxisCode and passes that code with the axis to CodedConcept.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using M = VELMELIN.DPM.Model.Reporting;
using B = VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public abstract class Axis
        : CodedConcept<AxisCode>, IAxis
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'Axis'.
        /// </summary>
        protected Axis(M::Tables.IAxis axis,
                       M::Tables.ITable table,
                       M::ITaxonomy taxonomy,
                       M::IFramework framework)
            : this(new AxisCode(axis, table, taxonomy, framework), // stronglyTypedCode
                   axis) { }
            
        /// <summary>
        /// Constructs an instance of an 'Axis'.
        /// </summary>
        protected Axis(AxisCode axisCode, B::IConcept concept)
            : base(axisCode, concept) { }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gives the base's StronglyTypedCode under its axis-specific type; derived axes reach
        /// their code through here.
        /// </summary>
        public AxisCode AxisCode => StronglyTypedCode;
        #endregion Properties

    }
}
