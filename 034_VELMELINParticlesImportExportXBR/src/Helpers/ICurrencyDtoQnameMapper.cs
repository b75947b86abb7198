/*
 * Declares one method that maps a currency QName to another QName.
 */
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public interface ICurrencyDtoQnameMapper
    {
        QName Transform(QName qname);
    }
}
