using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver
{
    /// <summary>
    /// The decimals attribute of a fact, from its value and fact column.
    /// </summary>
    public interface IDecimalResolver
    {
        int ResolvDecimal(object value, IDDSFactColumn factColumn);
    }
}
