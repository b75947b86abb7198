/*
 * Marks a property with the column it is read from and the type the value is converted to;
 * ReportStorageManager.GetEntity fills entities this way by reflection.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportStorage;

#region Usings

using System;

#endregion

[AttributeUsage(AttributeTargets.Property)]
public sealed class ColumnNameAttribute : Attribute
{
    #region Public methods

    public ColumnNameAttribute(string columnName, Type targetType)
    {
        ColumnName = columnName;
        TargetType = targetType;
    }

    #endregion

    #region properties

    public string ColumnName { get; }
    public Type TargetType { get; }

    #endregion
}
