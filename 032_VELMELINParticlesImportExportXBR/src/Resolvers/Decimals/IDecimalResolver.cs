/*
 * Declares how a decimals value is computed for one fact value and its column.
 */
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers.Decimals
{
    public interface IDecimalResolver
    {
        int ResolveDecimal(object value, IDdsFactColumn factColumn);
    }
}
