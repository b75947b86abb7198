/*
 * Holds a report's identity and metadata for IReport. Besides the full constructor, it can copy
 * another IReport field by field or build a stub that carries only an instance id.
 */
using VELMELIN.RTK.ReportRepository;
using System;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.WPF.Controls.ReportProperties.Models
{
	public class Report : IReport
	{
		public int InstanceID { get; set; }
		public IModule Module { get; set; }
		public string Name { get; set; }
		public string Scheme { get; set; }
		public string Identifier { get; set; }
		public DateTime Date { get; set; }
		public string Currency { get; set; }

		public Report(int instanceID, IModule module, string name, string scheme, string identifier, DateTime date, string currency)
		{
			InstanceID = instanceID;
			Module = module;
			Name = name;
			Scheme = scheme;
			Identifier = identifier;
			Date = date;
			Currency = currency;
		}

		/// <summary>
		/// Field-by-field copy. The Module reference is shared with the source report.
		/// </summary>
		public Report(IReport report) : this(report.InstanceID, report.Module, report.Name, report.Scheme, report.Identifier, report.Date, report.Currency)
		{
		}

		/// <summary>
		/// Name, Scheme, Identifier, Currency and Module stay null, and Date is set to the current
		/// local time.
		/// </summary>
		public Report(int instanceID) : this(instanceID, null, null, null, null, DateTime.Now, null)
		{
		}

		/// <summary>
		/// Builds a report through the single-argument constructor with InstanceID -1.
		/// </summary>
		public static Report EmptyReport()
		{
			return new Report(-1);
		}
	}
}
