/*
 * Declares the lookup that turns a DDS context column into the QName of its axis dimension.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IDdsContextColumnQnameResolver
    {
        #region Methods

        QName ResolveQName(IDdsContextColumn ddsContextColumn);

        #endregion
    }
}
