/*
 * Context column whose dimension takes a member from a listed set and has one default member.
 * Domain, dimension and orientation go to the context column constructor, and the two extra values
 * are stored here.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model {

    /// <summary>
    ///  Semi open context column
    /// </summary>
    [System.Serializable]
    public class DDSSemiOpenContextColumn : DDSContextColumn, IDDSSemiOpenContextColumn {

        public DDSSemiOpenContextColumn(string columnName, IDDSRCCode rcCode, DataType dataType, ConceptCode domainCode,
            ConceptCode dimensionCode, IEnumerable<ConceptCode> members, ConceptCode defaultMember, 
            HeaderOrientation orientation) : base(columnName, rcCode, dataType, domainCode, dimensionCode, orientation) {
            this.PossibleMembers = members;
            // Not checked against PossibleMembers.
            this.DefaultMember = defaultMember;
        }

        public ConceptCode DefaultMember { get; }

        public IEnumerable<ConceptCode> PossibleMembers { get; }
    }
}
