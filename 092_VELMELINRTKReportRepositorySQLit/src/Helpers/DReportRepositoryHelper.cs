/*
 * Converts between report rows in the dInstance table, joined to mModule, and Report objects. Each
 * method runs one of the four SQL strings with positional ? parameters, so arguments must follow
 * the column order in the SQL. A module is tied to its row through the string under the "DB" key
 * of its ExternalCodes. That string is written as ModuleID and matched against ModuleID on read,
 * and period dates are stored as yyyy-MM-dd text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository.SQLite.Models;

namespace VELMELIN.RTK.ReportRepository.SQLite.Helpers
{
    class DReportRepositoryHelper
    {
        private const string REFERENCE_DATE_STRING_FORMAT = "yyyy-MM-dd";

        public string GetAllReportsQuery { get; } = "SELECT dI.InstanceID, dI.EntityName, mM.ModuleID, mM.ModuleCode, dI.EntityScheme, dI.EntityIdentifier, dI.PeriodEndDateOrInstant, dI.EntityCurrency FROM dInstance dI INNER JOIN mModule mM ON dI.ModuleID = mM.ModuleID";
        public string CreateNewReportQuery { get; } = "INSERT INTO dInstance (ModuleID, EntityName, Timestamp, EntityScheme, EntityIdentifier, PeriodEndDateOrInstant, EntityCurrency) VALUES (?, ?, ?, ?, ?, ?, ?)";
        public string DeleteReportQuery { get; } = "DELETE FROM dInstance WHERE InstanceID = ?";
        public string UpdateReportQuery { get; } = "UPDATE dInstance SET ModuleID = ?, EntityName = ?, EntityScheme = ?, EntityIdentifier = ?, PeriodEndDateOrInstant = ?, EntityCurrency = ? WHERE InstanceID = ?";

        /// <summary>
        /// Yields lazily: the query runs only as the caller enumerates, and the reader is disposed
        /// when enumeration ends.
        /// </summary>
        public IEnumerable<IReport> GetAllReportsFromDatabase(IDatabase database, IModuleRepository moduleRepository)
        {
            using (var reader = database.ExecuteReader(GetAllReportsQuery))
            {
                while (reader.Read())
                {
                    var instanceID = reader.GetInt32(0);
                    var name = reader.GetString(1);
                    var moduleID = reader.GetInt32(2);
                    var moduleCode = reader.GetString(3);
                    var scheme = reader.GetString(4);
                    var identifier = reader.GetString(5);
                    var periodEndDateString = reader.GetString(6);
                    // Parsing uses the current culture, and text that does not parse stops the
                    // enumeration with an exception.
                    if(!DateTime.TryParse(periodEndDateString, out var periodEndDate))
                    {
                        throw new Exception("Cannot parse period end date");
                    }
                    var currency = reader.GetString(7);

                    // Single throws when no module, or more than one, has a DB code equal to this
                    // row's ModuleID.
                    var module = moduleRepository.GetAll().Single(x => x.ExternalCodes["DB"] == moduleID.ToString());

                    yield return new Report(instanceID, module, name, scheme, identifier, periodEndDate, currency);
                }
            }
        }

        public IReport CreateNewReportInDatabase(IDatabase database, IReport report)
        {
            // Only the date part of report.Date is written, so any time of day is lost, and the
            // local clock supplies Timestamp.
            database.ExecuteNonQuery(
                CreateNewReportQuery, 
                report.Module.ExternalCodes["DB"],
                report.Name, 
                System.DateTime.Now,
                report.Scheme, 
                report.Identifier,
                report.Date.ToString(REFERENCE_DATE_STRING_FORMAT), 
                report.Currency
            );
            
            // Returns the rowid of the latest insert on this connection, used as the new
            // InstanceID, so it must follow the insert on the same connection.
            var reader = database.ExecuteReader("SELECT last_insert_rowid()");
            reader.Read();
            var instanceID = reader.GetInt32(0);
            
            return new Report(instanceID, report.Module, report.Name, report.Scheme, report.Identifier, report.Date, report.Currency);
        }

        public IReport UpdateReportInDatabase(IDatabase database, IReport report)
        {
            // InstanceID is passed last to fill the WHERE placeholder, and the input report is
            // returned unchanged.
            database.ExecuteNonQuery(
                UpdateReportQuery, 
                report.Module.ExternalCodes["DB"],
                report.Name,
                report.Scheme,
                report.Identifier,
                report.Date.ToString(REFERENCE_DATE_STRING_FORMAT), 
                report.Currency, 
                report.InstanceID);
            
            return report;
        }
        
        public IReport DeleteReportInDatabase(IDatabase database, IReport report)
        {
            database.ExecuteNonQuery(
                DeleteReportQuery, 
                report.InstanceID);
            
            return report;
        }
    }
}
