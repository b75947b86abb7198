/*
 * Answers reporting-model questions for the visual Excel by querying the injected repositories on
 * each call. ClosedOrdinatesCellCode keeps only the ordinates whose axis the axis repository
 * resolves as closed, and splits their business codes into Y, X and Z groups for a CellCode.
 * ResolveMemberValue formats a member as prefix:localName followed by its English label in
 * parentheses, so prefix p, local name m1 and label Total give "p:m1 (Total)".
 * GetOpenAxisOrdinateDtoCode returns the ordinate code of an open or semi-open axis and throws
 * ArgumentException for any other axis. GetPossibleMembers flattens a hierarchy into member codes,
 * keyed either by the fact column's metric or by a semi-open axis categorisation.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Structure;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Helpers
{
    public class DTOHelper : IDTOHelper
    {
        /// <summary>
        /// Flattened by both GetPossibleMembers overloads. The key is either the fact column's
        /// metric code or a semi-open categorisation.
        /// </summary>
        private readonly IHierarchyNodeRepository _hierarchyNodeRepository;
        /// <summary>
        /// Supplies the English "label" text that is appended to member values.
        /// </summary>
        private readonly ILabelRepository _labelRepository;

        /// <summary>
        /// Resolves each ordinate's axis code to decide whether the axis is closed. Each of the
        /// three orientation filters calls it on every ordinate it enumerates.
        /// </summary>
        private readonly IAxisRepository _axisRepository;

        public DTOHelper(IHierarchyNodeRepository hierarchyNodeRepository, ILabelRepository labelRepository,
                         IAxisRepository axisRepository)
        {
            _hierarchyNodeRepository = hierarchyNodeRepository;
            _labelRepository = labelRepository;
            _axisRepository = axisRepository;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public CellCode ClosedOrdinatesCellCode(ICell cell) => new CellCode(
            cell.OrdinateCodes
                .Where(x => _axisRepository.GetByCode(x.AxisCode) is IClosedAxis)
                .Where(x => x.AxisCode.Orientation == Orientation.Y)
                .Select(x => x.BusinessCode),
            cell.OrdinateCodes
                .Where(x => _axisRepository.GetByCode(x.AxisCode) is IClosedAxis)
                .Where(x => x.AxisCode.Orientation == Orientation.X)
                .Select(x => x.BusinessCode),
            cell.OrdinateCodes
                .Where(x => _axisRepository.GetByCode(x.AxisCode) is IClosedAxis)
                .Where(x => x.AxisCode.Orientation == Orientation.Z)
                .Select(x => x.BusinessCode));

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public string ResolveMemberValue(IMember member) =>
            $"{member.QName.Prefix}:{member.QName.LocalName} ({_labelRepository.GetLabel(member.Code, "en", "label")})";

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public OrdinateCode GetOpenAxisOrdinateDtoCode(IAxis axis) => axis switch
        {
            IOpenAxis openAxis => openAxis.OrdinateCode,
            ISemiOpenAxis semiOpenAxis => semiOpenAxis.OrdinateCode,
            _ => throw new System.ArgumentException("Its not an open axis")
        };

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public IEnumerable<MemberCode> GetPossibleMembers(IDdsFactColumn factColumn) =>
            _hierarchyNodeRepository.GetFlatHierarchyNodes(factColumn.Cell.MetricCode.Value).Select(x => x.MemberCode);

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public IEnumerable<MemberCode> GetPossibleMembers(IDdsContextColumn contextColumn)
        {
            // Only a semi-open axis has a categorisation to flatten, so any other axis, open ones
            // included, raises ArgumentException.
            if (contextColumn.Axis is ISemiOpenAxis axis)
                return _hierarchyNodeRepository.GetFlatHierarchyNodes((axis).SemiOpenCategorisation).Select(x => x.MemberCode);
            else throw new System.ArgumentException($"The provided Context Column {contextColumn} axis is not a Semi Open axis");
        }
    }
}
