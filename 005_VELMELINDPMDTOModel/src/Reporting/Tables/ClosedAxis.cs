/*
 * Represents an axis by its code plus the codes of every ordinate the model axis lists. The
 * model-based constructor makes one OrdinateCode per model ordinate, each tied to this axis,
 * table, taxonomy and framework, and passes the model objects on so the base can derive the axis
 * code.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    public sealed class ClosedAxis
        : Axis, IClosedAxis
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of an 'ClosedAxis'.
        /// </summary>
        public ClosedAxis(M::Tables.IClosedAxis axis,
                          M::Tables.ITable table,
                          M::ITaxonomy taxonomy,
                          M::IFramework framework)
            : this(from x in axis.Ordinates select new OrdinateCode(x, axis, table, taxonomy, framework), // ordinateCodes
                   axis, // axis
                   table,
                   taxonomy,
                   framework) { }
            
        /// <summary>
        /// Constructs an instance of an 'ClosedAxis'.
        /// </summary>
        public ClosedAxis(IEnumerable<OrdinateCode> ordinateCodes,
                          M::Tables.IClosedAxis axis,
                          M::Tables.ITable table,
                          M::ITaxonomy taxonomy,
                          M::IFramework framework)
            : base(axis, table, taxonomy, framework)
        {
            // The deferred ordinate query is evaluated here; an empty model ordinate list gives an
            // empty set.
            OrdinateCodes = ordinateCodes.ToImmutableHashSet();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<OrdinateCode> OrdinateCodes { get; }

        #endregion Properties

    }
}
