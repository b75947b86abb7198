/*
 * Pairs one explicit dimension name with the member names recorded for it on an address, as
 * grouped by DatapointBuilder.
 */
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public sealed class DimensionMembers : IDimensionMembers
    {
        public DimensionMembers(QName explicitDimension, IEnumerable<QName> members)
        {
            ExplicitDimension = explicitDimension;
            Members = members;
        }

        public QName ExplicitDimension { get; }

        public IEnumerable<QName> Members { get; }
    }
}
