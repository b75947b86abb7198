using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Helpers
{
    /// <summary>
    /// Helper resolving reporting model information used by the visual excel.
    /// </summary>
    public interface IDTOHelper
    {
        /// <summary>
        /// Retrieves all 'closed' ordinate codes from a specified cell.
        /// </summary>
        /// <param name="cell">The cell from which to extract the ordinate codes.</param>
        /// <returns>
        /// A <see cref="CellCode"/> built from the business codes of the closed ordinates of the cell.
        /// </returns>
        CellCode ClosedOrdinatesCellCode(ICell cell);

        /// <summary>
        /// Gets Ordinate {code} from a given open axis.
        /// </summary>
        /// <param name="axis">Open or semi-open axis.</param>
        OrdinateCode GetOpenAxisOrdinateDtoCode(IAxis axis);

        /// <summary>
        /// Build <see cref="IMember"/> value information.
        /// </summary>
        /// <param name="member">Member to be used.</param>
        string ResolveMemberValue(IMember member);

        /// <summary>
        /// For the given metric retrieves the possible members.
        /// </summary>
        /// <param name="factColumn">The metric for which to find the possible members.</param>
        IEnumerable<MemberCode> GetPossibleMembers(IDdsFactColumn factColumn);

        /// <summary>
        /// For the given Semi-Open Ordinate retrieves the possible members.
        /// </summary>
        /// <param name="contextColumn">The Semi-Open Ordinate for which to find the possible members.</param>
        IEnumerable<MemberCode> GetPossibleMembers(IDdsContextColumn contextColumn);
    }
}
