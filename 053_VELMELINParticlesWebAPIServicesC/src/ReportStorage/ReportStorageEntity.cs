/*
 * Holds one row of the EntitiesInfo view: the stored container and result file paths, plus paths
 * derived from them by naming rules. The setters are internal and are filled by reflection through
 * ColumnName; Deletable marks the files removed together with the entry.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportStorage;

#region Usings

using System;
using System.IO;
using VELMELIN.Particles.WebAPI.Services.Models;

#endregion

public sealed class ReportStorageEntity : IReportStorageEntity
{
    #region properties

    [ColumnName("ID", typeof(long))]
    public long ID { get; internal set; }
    [ColumnName("DataContainerPath", typeof(string))]
    public string DataContainerPath { get; internal set; }
    [ColumnName("MappingContainerPath", typeof(string))]
    public string MappingContainerPath { get; internal set; }
    [ColumnName("ValidationContainerPath", typeof(string))]
    public string ValidationContainerPath { get; internal set; }
    /// <summary>
    /// SQLite returns integers as 64-bit values, and the target type here has them converted to
    /// int.
    /// </summary>
    [ColumnName("InstanceID", typeof(int))]
    public int InstanceID { get; internal set; }

    [Deletable]
    [ColumnName("ValidationResultDatabase", typeof(string))]
    public string ValidationResultContainerPath { get; internal set; }
    [Deletable]
    [ColumnName("ValidationResultJson", typeof(string))]
    public string ValidationResultJSONPath { get; internal set; }
    [Deletable]
    public string ValidationResultWithoutPassedEvaluationsJSONPath
    {
        get
        {
            // Derived rather than stored: e.g. /r/abc_validation.json gives
            // /r/abc_validation_wpe.json.
            string fileName = Path.GetFileNameWithoutExtension(ValidationResultJSONPath) + "_wpe" + Path.GetExtension(ValidationResultJSONPath);
            return Path.Combine(Path.GetDirectoryName(ValidationResultJSONPath), fileName);
        }
    }

    [Obsolete]
    [Deletable]
    [ColumnName("ValidationResultExcel", typeof(string))]
    public string ValidationResultExcelPath { get; internal set; }

    [Deletable]
    [ColumnName("VisualExcelResultExcel", typeof(string))]
    public string VisualExcelResultPath { get; internal set; }

    public string DPLExcelResultPath
    {
        get
        {
            // Strips _visualexcel from the visual Excel file name and places the result in the
            // validation JSON's directory, e.g. abc_visualexcel.xlsx gives abc_datapointlist.xlsx;
            // both stored paths are built under the same result directory.
            string fileName = Path.GetFileNameWithoutExtension(VisualExcelResultPath).Replace("_visualexcel", string.Empty) + "_datapointlist.xlsx";
            return Path.Combine(Path.GetDirectoryName(ValidationResultJSONPath), fileName);
        }
    }

    public string XBRLResultPath
    {
        get
        {
            // Same rule as DPLExcelResultPath with an _xbrlExport.xbrl suffix, e.g.
            // abc_visualexcel.xlsx gives abc_xbrlExport.xbrl.
            string fileName = Path.GetFileNameWithoutExtension(VisualExcelResultPath).Replace("_visualexcel", string.Empty) + "_xbrlExport.xbrl";
            return Path.Combine(Path.GetDirectoryName(ValidationResultJSONPath), fileName);
        }
    }
    #endregion
}
