/*
 * Computes the XBRL decimals value with solvency-style rules: monetary facts in a fixed set of
 * tables get 2, percent and solvency ratio get 4, integer gets 0, and other monetary facts get -1
 * to -4 by magnitude.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.Commons;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers.Decimals
{
    public class SolvencyDecimalResolver : IDecimalResolver
    {
        /// <summary>
        /// Filing indicator codes whose monetary facts get two decimals; the HashSet's default
        /// comparer makes the match exact and case-sensitive.
        /// </summary>
        private readonly IEnumerable<string> _filingRulesTables = new HashSet<string>
            { "S.06.02", "SE.06.02", "S.08.01", "S.08.02", "S.11.01", "PFE.06.02", "PF.06.02", "IR.06.02", "IR.08.01", "IR.11.01" };

        public int ResolveDecimal(object value, IDdsFactColumn factColumn)
        {
            // Checked before every other rule, so for these tables it overrides the magnitude
            // bands below.
            if (_filingRulesTables.Contains(factColumn.DdsStructure.Table.FilingIndicatorCode) && factColumn.DataType == DataType.Monetary)
                return 2;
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

                // One band more than the EBA rule: 50000000 gives -3, while 250000000 reaches the
                // last band and gives -4.
                if (absoluteValue >= 0 && absoluteValue < 1000)
                    return -1;
                if (absoluteValue >= 1000 && absoluteValue < 1000000)
                    return -2;
                if (absoluteValue >= 1000000 && absoluteValue < 100000000)
                    return -3;
                if (absoluteValue >= 100000000)
                    return -4;
            }

            return 0;
        }
    }
}
