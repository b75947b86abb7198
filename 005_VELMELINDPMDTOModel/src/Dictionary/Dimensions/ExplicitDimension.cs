using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions
{
    /// <summary>
    /// DTO object that represents an explicit dimension of values.
    /// </summary>
    public sealed class ExplicitDimension
        : Dimension, IExplicitDimension
    {
        public ExplicitDimension(VELMELIN.DPM.Model.Dictionary.Dimensions.IExplicitDimension explicitDimension)
            : this(
                explicitDimension.DefaultMember == null ? null : new MemberCode(explicitDimension.DefaultMember),
                explicitDimension.Hierarchies.Select(x => new HierarchyCode(x, explicitDimension.Domain)),
                explicitDimension)
        {
        }

        /// <param name="defaultMember">Member code for the default member of this dimension.</param>
        /// <param name="hierarchyCodes">Collection of hierarchy codes.</param>
        /// <param name="dimension">The dimension to copy.</param>
        public ExplicitDimension(
            MemberCode? defaultMember,
            IEnumerable<HierarchyCode> hierarchyCodes,
            VELMELIN.DPM.Model.Dictionary.Dimensions.IDimension dimension) : base(dimension)
        {
            // Null means the dimension has no default member.
            DefaultMemberCode = defaultMember;
            // Stored as an immutable set, so duplicates are dropped and the input order is lost.
            // Later changes to the source sequence are not seen.
            HierarchyCodes = hierarchyCodes.ToImmutableHashSet();
        }

        /// <summary>
        /// The code of the member that is the default value for this dimension.
        /// </summary>
        public MemberCode? DefaultMemberCode { get; }

        /// <summary>
        /// The collection of codes of hierarchies that can be used as domain for this dimension.
        /// </summary>
        public IEnumerable<VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Hierarchies.HierarchyCode> HierarchyCodes { get; }
    }
}
