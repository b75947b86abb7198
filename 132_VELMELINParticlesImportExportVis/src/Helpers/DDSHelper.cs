/*
 * Answers questions about a DDS structure and repository: whether any rows are reported, and
 * whether context columns open an axis in a given orientation.
 */
using System;
using System.Linq;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers
{
    public class DDSHelper : IDDSHelper
    {
        /// <summary>
        /// An axis counts as open when at least one context column lies on an axis of that
        /// orientation.
        /// </summary>
        private bool ContainsOpenZ(IDdsStructure structure) => structure.ContextColumns.Any(c => c.Axis.AxisCode.Orientation == Orientation.Sheet);
        private bool ContainsOpenY(IDdsStructure structure) => structure.ContextColumns.Any(c => c.Axis.AxisCode.Orientation == Orientation.Row);
        private bool ContainsOpenX(IDdsStructure structure) => structure.ContextColumns.Any(c => c.Axis.AxisCode.Orientation == Orientation.Column);
        /// <summary>
        /// A repository counts as reported once it has at least one row.
        /// </summary>
        public bool IsReported(IDdsRepository repository) => repository.Rows.Any();
        public bool ContainsOpenAxis(IDdsStructure structure, Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Sheet:
                    return ContainsOpenZ(structure);
                case Orientation.Row:
                    return ContainsOpenY(structure);
                case Orientation.Column:
                    return ContainsOpenX(structure);
                // Only Sheet, Row and Column are handled; any other value throws
                // ArgumentException.
                default:
                    throw new ArgumentException("Unrecognized orientation.", nameof(orientation));
            }
        }
    }
}
