/*
 * Turns the text of an XBRL fact into a typed value according to a DPM data type. The data type is
 * either given directly or taken from the domain resolved by QName. The generic overload converts
 * first and then checks the runtime type of the result.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Codes;
using System.Globalization;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public sealed class ValueConverter : IValueConverter
    {
        private readonly IDtoQnameMapper<IDomain> _domainMapper;

        public ValueConverter(IDtoQnameMapper<IDomain> domainMapper)
        {
            _domainMapper = domainMapper;
        }

        public object Convert(string value, QName domainQname) => Convert(value, _domainMapper.Resolve(domainQname).DataType);

        public T Convert<T>(string value, DataType dataType)
        {
            var returnValue = Convert(value, dataType);
            // All numeric kinds come back as boxed decimal, so Convert<decimal> works for Integer,
            // while Convert<int> throws InvalidCastException.
            if (returnValue is T typedValue)
                return typedValue;
            else
                throw new InvalidCastException($"Unable to convert {returnValue} to {typeof(T)}.");
        }

        public object Convert(string value, DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Boolean:
                case DataType.Check:
                    // The digits 0 and 1 are handled here because Convert.ToBoolean accepts only
                    // true or false text and throws FormatException for anything else.
                    if(value == "0")
                        return false;
                    if(value == "1")
                        return true;
                    return System.Convert.ToBoolean(value);
                case DataType.Date:
                    // Needs exactly the four-digit year, month and day form; a value with a time
                    // part throws FormatException.
                    return DateOnly.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                case DataType.Integer:
                case DataType.MetricDomain:
                case DataType.Monetary:
                case DataType.Decimal:
                case DataType.Percentage:
                    // Invariant culture means a dot is always the decimal separator, whatever the
                    // machine's culture.
                    return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case DataType.ExplicitDimensionMember:
                    // The text is ignored; this data type always yields true.
                    return true;
                case DataType.Long:
                    // No culture is passed here, so the current culture applies.
                    return System.Convert.ToInt64(value);
                case DataType.String:
                case DataType.Text:
                    return value;
                default:
                    // Any data type not listed above throws NotImplementedException.
                    throw new NotImplementedException();
            }
        }
    }
}
