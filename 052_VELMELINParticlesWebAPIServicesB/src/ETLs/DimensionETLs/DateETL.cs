/*
 * Loads each distinct period end date from the source dInstance table into Dim_Date. Each date is
 * split into quarter, year, month and day, and the shared dimension base maps each date to the row
 * ID returned by its insert.
 */
using System;
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    class DateETL : DimensionETLBase<DateTime>
    {
        private const string SOURCE_SELECT_QUERY = "SELECT DISTINCT [PeriodEndDateOrInstant] FROM dInstance;";
        private const string TARGET_INSERT_QUERY = "INSERT INTO Dim_Date ( Date, Quarter, Year, Month, Day ) VALUES ( ?, ?, ?, ?, ? ); SELECT last_insert_rowid();";
        public DateETL() : base(SOURCE_SELECT_QUERY)
        {
        }

        protected override DateTime GetValue(IDataReader sourceReader)
        {
            return Convert.ToDateTime(sourceReader.GetValue(0));
        }

        protected override IDbCommand GetInsertCommand(IDatabase targetDatabase, DateTime value)
        {
            return QueryHelper.GetCommand(targetDatabase, TARGET_INSERT_QUERY, value, GetQuarter(value), value.Year, value.Month, value.Day);
        }

        /// <summary>
        /// Quarters are counted from April: month 5 gives 1, month 8 gives 2 and month 11 gives 3.
        /// Any other month, January to March, falls through to 4.
        /// </summary>
        private int GetQuarter(DateTime date)
        {
            if (date.Month >= 4 && date.Month <= 6)
                return 1;
            if (date.Month >= 7 && date.Month <= 9)
                return 2;
            if (date.Month >= 10 && date.Month <= 12)
                return 3;

            return 4;
        }
    }
}
