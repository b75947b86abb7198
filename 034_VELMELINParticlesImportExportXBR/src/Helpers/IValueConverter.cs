/*
 * Turns a string into a value, with the target chosen by a DataType, a generic type argument, or a
 * domain QName.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public interface IValueConverter
    {
        object Convert(string value, DataType dataType);
        T Convert<T>(string value, DataType dataType);
        object Convert(string value, QName domainQname);
    }
}
