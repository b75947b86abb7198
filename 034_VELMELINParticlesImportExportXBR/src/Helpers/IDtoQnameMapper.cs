/*
 * Maps a QName either to a class of the covariant return type, which must implement
 * IQNameProvider, or to another QName.
 */
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public interface IDtoQnameMapper<out TReturnType> where TReturnType: class, VELMELIN.DPM.DTO.Model.Codes.IQNameProvider
    {
        TReturnType Resolve(QName qname);
        QName Transform(QName qname);
    }
}
