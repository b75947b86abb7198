/*
 * Converts values between their stored database form and the form the application uses for DDS
 * columns. On read, date columns become DateOnly, member columns become IMember objects and
 * boolean columns become bool. On write, DateOnly and IMember values are turned back into storable
 * values. Member lookups use one id-to-member map, built from the member repository the first time
 * a lookup needs it and shared by all later conversions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Structure;
using Microsoft.Extensions.Logging;
using SqlKata;

namespace VELMELIN.Particles.DDS.Repository.Database
{
    public sealed class DataConverter : IDataConverter
    {
        /// <summary>
        /// Keyed by each member's "DatabaseID" external code converted to long; ToDictionary throws
        /// when two members share an id.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<long, IMember>> _idToMemberMapping;
        
        public DataConverter(IMemberRepository memberRepository)
        {
            // Nothing is loaded here; GetAll runs only when Value is first read.
            _idToMemberMapping = new (() => memberRepository.GetAll().ToDictionary(
                x => Convert.ToInt64(x.ExternalCodes["DatabaseID"]),
                x => x)
            );
        }

        public object GetApplicationValue(IDdsColumn column, object value)
        {
            if (value == null)
            {
                return null;
            }
            
            if (column.DataType == DataType.Date && value is DateTime updatedDate)
            {
                return DateOnly.FromDateTime(updatedDate);
            }

            // Tries the fixed invariant formats first, then a current-culture parse; if both fail,
            // the raw string falls through and is returned unchanged.
            if (column.DataType == DataType.Date && value is string stringValue)
            {
                if (DateTime.TryParseExact(stringValue, new[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff" }, 
                        CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var dateTime))
                {
                    return DateOnly.FromDateTime(dateTime);
                }
                if (DateTime.TryParse(stringValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result))
                {
                    return DateOnly.FromDateTime(result);
                }
            }
            
            if (column.DataType == DataType.Member)
            {
                // The dictionary indexer throws KeyNotFoundException for an id with no member.
                return _idToMemberMapping.Value[Convert.ToInt64(value)];
            }

            if (column.DataType is DataType.Boolean or DataType.BooleanId)
            {
                // Numbers map nonzero to true and 0 to false, so 1 gives true.
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            
            return value;
        }

        public object GetDatabaseValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            
            if (value is DateOnly dateOnlyValue)
            {
                // Time is set to midnight.
                return dateOnlyValue.ToDateTime(TimeOnly.MinValue);
            }

            if (value is IMember memberValue)
            {
                // The external code is returned as stored, without the long conversion used when
                // reading.
                return memberValue.ExternalCodes["DatabaseID"];
            }
            
            return value;
        }

        #nullable enable

        /// <summary>
        /// A null id gives null, as does a found member that is not an ICurrencyMember; an unknown
        /// id throws.
        /// </summary>
        public ICurrencyMember? GetCurrencyMember(long? id) => !id.HasValue ? null : _idToMemberMapping.Value[id.Value] as ICurrencyMember;
    }
}
