/*
 * Reads a column's value from a DDS row. Enumeration values are replaced by their member label,
 * and every other data type is returned as stored, null included.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    using VELMELIN.RTK.DDS.Repository;
    using VELMELIN.RTK.DDS.Structure.Model;
    using VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers;
    using VELMELIN.RTK.Utilities.Enums;
    using System;

    public sealed class ValueConverter : IValueConverter
    {
        private readonly IMemberHelper _memberHelper;

        public ValueConverter(IMemberHelper memberHelper)
        {
            _memberHelper = memberHelper;
        }

        public object GetValue(IDDSColumn column, IDDSRow ddsRow)
        {
            if (column.DataType == DataType.ENUMERATION)
            {
                dynamic value = ddsRow[column.ColumnName];

                if (value == null)
                    return null;

                // The stored value is converted to an int member ID. For example, a stored 42
                // becomes the label cached for member 42. With MemberHelper, an ID not in its
                // cache throws KeyNotFoundException.
                return _memberHelper.GetMemberLabel(Convert.ToInt32(value));
            }
            else
                return ddsRow[column.ColumnName];
        }
    }
}
