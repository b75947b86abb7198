/*
 * Returns the XBRL decimals value for a fact by data type: 4 for percent and solvency ratio, 0 for
 * integer and any unlisted type, and for monetary values a negative precision chosen by magnitude.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.Commons;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers.Decimals
{
    public sealed class EbaDecimalResolver : IDecimalResolver
    {
        public int ResolveDecimal(object value, IDdsFactColumn factColumn)
        {
            //Set simple fact values to 4
            if (factColumn.DataType == DataType.Percent || factColumn.DataType == DataType.SolvencyRatio)
                return 4;

            //Set simple fact values to 0
            if (factColumn.DataType == DataType.Integer)
                return 0;

            if (factColumn.DataType == DataType.Monetary)
            {
                var decimalValue = Convert.ToDecimal(value);
                
                var absoluteValue = Math.Abs(decimalValue);

                // The sign is ignored: -2500 has absolute value 2500 and gives -2, 999.99 gives
                // -1, and 1000000 or more gives -3.
                if (absoluteValue >= 0 && absoluteValue < 1000)
                    return -1;
                if (absoluteValue >= 1000 && absoluteValue < 1000000)
                    return -2;
                if (absoluteValue >= 1000000)
                    return -3;
            }

            return 0;
        }
    }
}
