/*
 * Maps each numeric data type to its default decimals precision, used both for the suffix check
 * and for the decimals parameter rows; any other type throws ArgumentException.
 */
using VELMELIN.Commons;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export
{
    public class DecimalParametersResolver : IDecimalParametersResolver
    {
        public int Resolve(DataType dataType)
        {
            return dataType switch
            {
                DataType.Decimal => 2,
                DataType.Monetary => -3,
                DataType.Percentage => 4,
                DataType.Integer => 0,
                _ => throw (new ArgumentException("Invalid data type"))
            };
        }
    }
}
