/*
 * Produces random fact values by data type, drawing each from the matching range in a ranges
 * configuration. It also picks random dimension members, and it converts date-like range bounds to
 * DateTime. All randomness comes from the shared RandomHelper.Instance.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public class RandomValueFactory : IRandomValueFactory
    {
        public object GetValue(DataType dataType, IRangesConfiguration factRangeConfiguration)
        {
            // Decimal and Monetary share one generator. Any type not matched here throws
            // NotImplementedException instead of returning a default.
            return dataType switch
            {
                DataType.Boolean => GetRandomBoolean(),
                DataType.Date => GetRandomDateInRange(factRangeConfiguration.DateRange),
                DataType.Decimal or DataType.Monetary => GetRandomDecimalInRange(factRangeConfiguration.DecimalRange),
                DataType.Integer => GetRandomIntegerInRange(factRangeConfiguration.IntegerRange),
                DataType.Percentage => GetRandomDoubleInRange(factRangeConfiguration.PercentageRange),
                DataType.String => GetRandomString(),
                DataType.Text => true,
                DataType.URI => "http://sample-instance.example",
                _ => throw new NotImplementedException($"{nameof(RandomValueFactory)} cannot be used to generate value for data type {dataType}.")
            };
        }

        private DateTime GetRandomDateInRange(IRangeValues datesRange)
        {
            var minDateTime = ToDateTime(datesRange.MinimumValue);
            var maxDateTime = ToDateTime(datesRange.MaximumValue);

            var dayRange = maxDateTime - minDateTime;
            // The upper bound of Next is exclusive, so the result falls strictly between the two
            // dates. For example, bounds of Jan 1 and Jan 11 give Next(1, 10), which yields Jan 2
            // to Jan 10. A range shorter than one day makes Next throw.
            return minDateTime.AddDays(RandomHelper.Instance.Next(1, (int)dayRange.TotalDays));
        }

        private bool GetRandomBoolean()
        {
            // Next returns a non-negative int, so even versus odd gives a roughly even split.
            return RandomHelper.Instance.Next() % 2 == 0;
        }

        private decimal GetRandomDecimalInRange(IRangeValues rangeValues)
        {
            // The value is generated as a double, then converted and rounded to three decimal
            // places, so 12.34567 becomes 12.346.
            return Math.Round(Convert.ToDecimal(GetRandomDoubleInRange(rangeValues)), 3);
        }

        private double GetRandomDoubleInRange(IRangeValues rangeValues)
        {
            // NextDouble lies in [0, 1), so it is scaled by the span and shifted by the minimum.
            // With bounds 10 to 20, a draw of 0.25 gives 12.5. The maximum itself is never
            // reached.
            return RandomHelper.Instance.NextDouble() *
                   (Convert.ToDouble(rangeValues.MaximumValue) - Convert.ToDouble(rangeValues.MinimumValue)) +
                   Convert.ToDouble(rangeValues.MinimumValue);
        }

        private int GetRandomIntegerInRange(IRangeValues rangeValues)
        {
            // The maximum is exclusive, so bounds 1 to 5 yield only 1 to 4. A minimum greater than
            // the maximum throws.
            return RandomHelper.Instance.Next(Convert.ToInt32(rangeValues.MinimumValue), Convert.ToInt32(rangeValues.MaximumValue));
        }

        private string GetRandomString()
        {
            var randomBytes = new byte[16];
            RandomHelper.Instance.NextBytes(randomBytes);
            return Convert.ToBase64String(randomBytes);
        }

        public IMember GetMemberValue(IEnumerable<IMember> members, IMember? defaultMember)
        {
            // The default member is excluded by reference. If nothing remains, Next(0, 0) returns
            // 0 and the indexer throws.
            var membersList = defaultMember != null ? members.Where(x => x != defaultMember).ToList() : members.ToList();
            var index = RandomHelper.Instance.Next(0, membersList.Count);
            return membersList[index];
        }

        internal static DateTime ToDateTime(object value)
        {
            if (value is DateOnly dateOnly)
            {
                return dateOnly.ToDateTime(TimeOnly.MinValue);
            }

            if (value is DateTime dateTime)
            {
                return dateTime;
            }

            // Other values, such as strings, go through Convert.ToDateTime. The recursive call
            // then returns through the DateTime branch.
            return ToDateTime(Convert.ToDateTime(value));
        }
    }
}
