/*
 * Exception raised when a table cannot be mapped. It carries the table name and, optionally, the
 * explicit categorisation and metric code of the datapoint that failed.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class TableMappingException : Exception
{
    /// <summary>
    /// The short form leaves both datapoint details null.
    /// </summary>
    public TableMappingException(string message, string tableName)
        : this(message, tableName, null, null)
    {
        
    }
    
    public TableMappingException(string message, string tableName, IEnumerable<IExplicitCategorisation>? dataPointCategorisation, MemberCode? dataPointMetric)
        : base(message)
    {
        TableName = tableName;
        DataPointExplicitCategorisation = dataPointCategorisation;
        DataPointMetricCode = dataPointMetric;
    }

    public string TableName { get; }
    public IEnumerable<IExplicitCategorisation>? DataPointExplicitCategorisation { get; }
    public MemberCode? DataPointMetricCode { get; }
}
