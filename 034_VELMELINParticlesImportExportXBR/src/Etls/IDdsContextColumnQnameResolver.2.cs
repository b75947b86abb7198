/*
 * Declares one method that maps a DDS context column to a QName.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IDdsContextColumnQnameResolver
    {
        QName ResolveQName(IDdsContextColumn ddsContextColumn);
    }
}
