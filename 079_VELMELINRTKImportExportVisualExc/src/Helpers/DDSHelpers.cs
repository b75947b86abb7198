/*
 * Answers yes/no questions about a structure and its repository: whether any context column lies
 * on the Z, Y or X orientation, and whether the repository holds any rows.
 */
using System.Linq;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ImportExport.VisualExcel.Export.Helpers
{
    class DDSHelpers
    {
        /// <summary>
        /// A structure with no context columns is open in no orientation.
        /// </summary>
        internal bool IsOpenZ(IDDSStructure structure)
        {
            return structure.ContextColumns.Any(c => c.Orientation == HeaderOrientation.Z);
        }

        internal bool IsOpenY(IDDSStructure structure)
        {
            return structure.ContextColumns.Any(c => c.Orientation == HeaderOrientation.Y);
        }

        internal bool IsOpenX(IDDSStructure structure)
        {
            return structure.ContextColumns.Any(c => c.Orientation == HeaderOrientation.X);
        }

        /// <summary>
        /// An empty repository counts as not reported.
        /// </summary>
        internal bool IsReported(IDDSRepository repo)
        {
            return repo.Rows.Any();
        }
    }
}
