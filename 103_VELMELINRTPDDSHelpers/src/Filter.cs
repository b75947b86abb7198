/*
 * Describes one row condition: a column code, the value to compare against and a comparison kind,
 * which defaults to equality when omitted.
 */
namespace VELMELIN.RTP.DDS.Helpers
{
    public class Filter
    {
        public Filter(string columnCode, object value , ComparatorEnum comparator = ComparatorEnum.Equal)
        {
            ColumnCode = columnCode;
            Value = value;
            Comparator = comparator;
        }

        public string ColumnCode { get; }
        public object Value { get; }

        public ComparatorEnum Comparator { get; }

        public enum ComparatorEnum
        {
            Equal,
            Greater,
            Less,
            GreaterThanOrEqual,
            LowerThanOrEqual,
            /// <summary>
            /// Alias with the same underlying value as Equal, so checks against Equal also catch
            /// Equals.
            /// </summary>
            Equals = Equal
        };
    }
}
