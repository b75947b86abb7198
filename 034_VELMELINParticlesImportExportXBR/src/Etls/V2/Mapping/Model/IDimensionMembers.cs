/*
 * Pairs one explicit dimension QName with a sequence of member QNames for that dimension.
 */
using VELMELIN.DPM.Model.Codes;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public interface IDimensionMembers
    {
        QName ExplicitDimension { get; }

        IEnumerable<QName> Members { get; }
    }
}
