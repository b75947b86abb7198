/*
 * Turns a context column and its row value into an XBRL dimension context. Semi-open columns yield
 * an explicit member and open columns yield a typed value fragment. Any failure, including an
 * unsupported column type, is rethrown as an ArgumentException naming the column, dimension and
 * raw value.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Web;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Resolver
{
    public class IDBasedContextResolver : IContextResolver
    {
        private const string DATE_PATTERN = "yyyy-MM-dd";

        public ContextElement ResolvContext(IDDSContextColumn contextColumn, IDDSRow row)
        {
            try
            {
                if (contextColumn is IDDSSemiOpenContextColumn)
                {
                    return ResolvExplicitContext(contextColumn, row);
                }

                if (contextColumn is IDDSOpenContextColumn)
                {
                    return ResolvTypedContext(contextColumn, row);
                }

                throw new NotImplementedException(
                    $"{contextColumn.GetType()} is not implemented by {ToString()}");
            }
            catch (Exception ex)
            {
                // This also wraps the NotImplementedException above, and the original exception is
                // kept as the inner exception.
                throw new ArgumentException(
                    $"Unable to resolve context for column {contextColumn.DDDRCCode.CombinedCode} (ordinate code: {contextColumn.ColumnName}), dimension {contextColumn.DimensionCode.XBRL} and value {row[contextColumn.ColumnName]}.", ex);
            }
        }

        private ExplicitContext ResolvExplicitContext(IDDSContextColumn contextColumn, IDDSRow row)
        {
            var semiOpenContextColumn = contextColumn as IDDSSemiOpenContextColumn;
            dynamic ddsValue = row[semiOpenContextColumn.ColumnName];
            var member = ResolvMember(semiOpenContextColumn, ddsValue);

            // A value that resolves to the column's default member yields null, so no explicit
            // context is produced for that dimension.
            if (member.Equals(semiOpenContextColumn.DefaultMember))
                return null;

            return new ExplicitContext(contextColumn.DimensionCode.XBRL, member.XBRL);
        }

        private ConceptCode ResolvMember(IDDSSemiOpenContextColumn contextColumn, dynamic ddsValue)
        {
            // The stored value is read as an integer member ID, and Single throws when no member,
            // or more than one member, has that ID.
            var intValue = Convert.ToInt32(ddsValue);
            return contextColumn.PossibleMembers.Single(x => x.ID == intValue);
        }

        private TypedContext ResolvTypedContext(IDDSContextColumn contextColumn, IDDSRow row)
        {
            var value = row[contextColumn.ColumnName];

            var dimension = contextColumn.DimensionCode.XBRL;

            if (!(value == null))
            {
                // A non-null value becomes an element named by the domain code, so domain d with
                // value 5 gives <d>5</d>. DateTime values are written as yyyy-MM-dd in invariant
                // culture, and other values are HTML-encoded so markup characters stay escaped.
                var valueString = $"<{contextColumn.DomainCode.XBRL}>" +
                                  HttpUtility.HtmlEncode(value is DateTime ? ((DateTime)value).ToString(DATE_PATTERN, System.Globalization.CultureInfo.InvariantCulture) : value) +
                                  $"</{contextColumn.DomainCode.XBRL}>";

                return new TypedContext(dimension, valueString, false);
            }

            {
                // A null value becomes a self-closing element marked xsi:nil, and true is passed
                // to record the context as nil.
                var valueString = "<" + contextColumn.DomainCode.XBRL + " xsi:nil=\"true\" />";
                return new TypedContext(dimension, valueString, true);
            }
        }
    }
}
