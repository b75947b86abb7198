/*
 * Extends a report with a selection flag that raises change notices and with a validity check. A
 * report is valid when any of the supplied entity identifiers matches both its Identifier and its
 * Scheme, and it is invalid otherwise, including when that list is empty.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.Controls.ReportProperties.Models;
using VELMELIN.RTP.Settings.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VELMELIN.RTP.WPF.Controls.Models
{
	internal class ExtendedReport : Report, IExtendedReport
	{
		private bool _isSelected;
		private IEnumerable<IEntityIdentifier> _entityIdentifiers;

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Worked out again on each read and never announced through PropertyChanged, so bindings
		/// do not see a change in validity.
		/// </summary>
		public bool IsReportInvalid
		{
			get { return !CheckForReportValidity(); }
		}

		public bool IsReportValid
		{
			get { return CheckForReportValidity(); }
		}

		public string ModuleLabel { get { return Module.ToString(); } }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The identifier sequence is kept by reference and enumerated on each validity read. A
		/// lazy sequence is evaluated again every time.
		/// </summary>
		public ExtendedReport(IReport report, IEnumerable<IEntityIdentifier> entityIdentifiers) : base(report.InstanceID, report.Module, report.Name, report.Scheme, report.Identifier, report.Date, report.Currency)
		{
			_entityIdentifiers = entityIdentifiers;
		}

		private bool CheckForReportValidity()
		{
			return _entityIdentifiers.Any(x => x.Identifier == Identifier && x.Scheme == Scheme);
		}

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
