/*
 * Holds the column shape of a dFilingIndicator row, both for reading and for writing; the
 * converting constructor takes InstanceID from the report and TableID from the table's
 * "DatabaseID" code.
 */
using System;

namespace VELMELIN.Particles.FilingIndicatorRepository.Database;

internal sealed class DatabaseFilingIndicator
{
    public DatabaseFilingIndicator() { }

    public DatabaseFilingIndicator(IFilingIndicator filingIndicator)
    {
        InstanceID = filingIndicator.Report.InstanceId;
        TableID = Convert.ToInt32(filingIndicator.Table.ExternalCodes["DatabaseID"]);
        Filed = filingIndicator.IsFiled;
    }

    public int InstanceID { get; set; }

    public int TableID { get; set; }

    public bool Filed { get; set; }
}
