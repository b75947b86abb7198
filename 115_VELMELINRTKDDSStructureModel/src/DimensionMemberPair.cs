/*
 * Immutable pairing of a dimension code with a member code, plus a flag marking whether that
 * member is the dimension's default, all fixed by the constructor.
 */
namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    /// Concrete implementation of <see cref="IDimensionMemberPair"/>.
    /// </summary>
    [System.Serializable]
    public class DimensionMemberPair : IDimensionMemberPair {
        public DimensionMemberPair(ConceptCode dimCode, ConceptCode memCode, bool isDefaultMember) {
            this.DimensionCode = dimCode;
            this.MemberCode = memCode;
            this.IsDefaultMember = isDefaultMember;
        }

        public ConceptCode DimensionCode { get; }

        public bool IsDefaultMember { get; }

        public ConceptCode MemberCode { get; }
    }
}
