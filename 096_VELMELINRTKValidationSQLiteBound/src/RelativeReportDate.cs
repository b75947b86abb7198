/*
 * Registers a three-argument SQLite scalar function that checks whether another report date is the
 * expected quarter-end relative to a reference report date. The first argument is either an
 * absolute quarter number or an offset in quarters that is zero or negative. The matching
 * quarter-end is placed in the reference year, moved back a year if it falls after the reference,
 * then compared with the other date by calendar day.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.CrossReport
{
    [SQLiteFunction(Name = "areReportsCrossMatching", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class RelativeReportDate : SQLiteFunction
    {
        /// <summary>
        /// Only the month and day of these keys are read.
        /// </summary>
        private Dictionary<DateTime, int> _quarterEndDates = new Dictionary<DateTime, int>
        {
            [new DateTime(9999, 3, 31)] = 1,
            [new DateTime(9999, 6, 30)] = 2,
            [new DateTime(9999, 9, 30)] = 3,
            [new DateTime(9999, 12, 31)] = 4
        };

        public override object Invoke(object[] args)
        {
            // A null date yields false instead of an error.
            if (args[1] is DBNull || args[2] is DBNull)
            {
                return false;
            }

            int quarter = Convert.ToInt32(args[0]);
            DateTime referenceDate = Convert.ToDateTime(args[1]);
            DateTime otherDate = Convert.ToDateTime(args[2]);

            // The reference date must fall on one of the four quarter-end days, or Single throws.
            int quarterEnd = _quarterEndDates.Single(p => p.Key.Month == referenceDate.Month && p.Key.Day == referenceDate.Day).Value;

            DateTime otherReportDate;

            if (quarter > 0) // ie. the value of quarter is the number of the quarter
            {
                DateTime quarterDate = _quarterEndDates.Single(p => p.Value == quarter).Key;
                otherReportDate = new DateTime(referenceDate.Year, quarterDate.Month, quarterDate.Day);
            }
            else // the value of quarter is a relative reference ie.) -1 = the quarter prior to the current report
            {
                // For example, offset -1 with a March 31 reference gives 1 + -1 = 0, which wraps
                // to quarter 4, December 31.
                int newQuarter = SubtractFromQuarter(quarterEnd, quarter);
                DateTime quarterDate = _quarterEndDates.Single(p => p.Value == newQuarter).Key;
                otherReportDate = new DateTime((quarter == -4) ? referenceDate.Year - 1 : referenceDate.Year,
                                                quarterDate.Month,
                                                quarterDate.Day);
            }

            // This keeps the result on or before the reference. For example, quarter 3 with
            // reference 2023-03-31 gives 2023-09-30, which becomes 2022-09-30.
            if (otherReportDate > referenceDate)
            {
                otherReportDate = otherReportDate.AddYears(-1);
            }
            // Time of day is ignored.
            return (otherReportDate.Year == otherDate.Year && otherReportDate.Month == otherDate.Month && otherReportDate.Day == otherDate.Day);
        }

        private int SubtractFromQuarter(int reportedQuarter, int quartersToSubtract)
        {
            int result = reportedQuarter + quartersToSubtract;
            if (result > 0)
                return result;
            // Offsets below -4 can leave a result with no dictionary entry. For example, 1 + -5 =
            // -4 gives 0, so Single throws.
            return 4 + result;
        }
    }
}
