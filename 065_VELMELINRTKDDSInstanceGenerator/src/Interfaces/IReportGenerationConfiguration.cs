/*
 * Settings for one sample report: module, report name, currency and entity, SQLite path, emptiness
 * probability, table multipliers, open-table row count and fact ranges.
 */
using System.Collections.Generic;
using VELMELIN.RTP.Settings.Models;

namespace VELMELIN.RTK.DDSInstanceGenerator.Interfaces
{
	public interface IReportGenerationConfiguration
	{
		int ModuleID { get; }
		string ReportName { get;  }
		string Currency { get; }
		IEntityIdentifier EntityIdentifier { get; }
		string SQLiteDatabasePath { get; }
		double EmptinessProbability { get; }
		IEnumerable<KeyValuePair<string, int>> TableMultiplicator { get; }
		int OpenTableRows { get; }
		IRangesConfiguration FactRangesConfiguration { get; }
	}
}
