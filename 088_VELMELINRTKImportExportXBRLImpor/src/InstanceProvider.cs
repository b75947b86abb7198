/*
 * Creates a new report record from an XBRL instance. It reads the schemaRef href, the entity
 * identifier and the period of the first context, and turns the href into a module id through the
 * caller's mapping. It then finds the module whose external "DB" code equals that id and hands an
 * ImportReport to the report repository. Only the first context element is read, so other contexts
 * do not affect the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers.ReportHelpers;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer
{
	internal class InstanceProvider
	{
		private readonly XName _xbrlXName;
		private readonly XName _schemaRefXName;

        private readonly IReportRepository _reportRepository;
	    private readonly IModuleRepository _moduleRepository;

		public InstanceProvider(IReportRepository reportRepository, IModuleRepository moduleRepository)
		{
			_xbrlXName = XName.Get("xbrl", "http://www.xbrl.org/2003/instance");
			_schemaRefXName = XName.Get("schemaRef", "http://www.xbrl.org/2003/linkbase");

			_reportRepository = reportRepository;
			_moduleRepository = moduleRepository;
		}

		public IReport GetInstance(XDocument document, Dictionary<string, int> schemaRefModuleIDMapping, string instanceName, string currency)
		{
			// The xbrl element may be the root itself or nested inside it.
			XElement xbrlElement = document.Root.DescendantsAndSelf(_xbrlXName).FirstOrDefault();
			XElement schemaRef = xbrlElement.Element(_schemaRefXName);
			var schemaRefHrefValue = schemaRef.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")).Value;
			XElement context = xbrlElement.Element(XName.Get("context", "http://www.xbrl.org/2003/instance"));
			// The first child node is taken as the identifier element; if that node is not an
			// element, the cast yields null.
			XElement entityIdentifier = context.Element(XName.Get("entity", "http://www.xbrl.org/2003/instance")).FirstNode as XElement;
			// For a duration period the first child is the start date, so only that date is used.
			// An instant period gives the instant itself.
			XElement period = context.Element(XName.Get("period", "http://www.xbrl.org/2003/instance")).FirstNode as XElement;

			int moduleID = GetModuleID(schemaRefModuleIDMapping, schemaRefHrefValue);

		    var entityValue = entityIdentifier.Value;
		    XAttribute scheme = entityIdentifier.Attribute(XName.Get("scheme"));
		    string entityScheme = scheme.Value;
		    string periodValue = period.Value;

		    // The module's "DB" code is converted to an int before comparing. Single throws unless
		    // exactly one module matches.
		    IModule module = _moduleRepository.GetAll().Single(x => Convert.ToInt32(x.ExternalCodes["DB"]) == moduleID);

            // The period text is parsed with Convert.ToDateTime, which uses the current culture.
            return _reportRepository.CreateNewReport(new ImportReport(module, instanceName, entityScheme, entityValue, Convert.ToDateTime(periodValue), currency));
		}

		/// <summary>
		/// Returns the id for an exact href key. Otherwise it matches on the file name: the href
		/// "a/b/mod.xsd" gives "mod.xsd", and exactly one key must end with that text, or Single
		/// throws.
		/// </summary>
		private int GetModuleID(Dictionary<string, int> schemaRefModuleIDMapping, string hrefValue)
		{
			if(schemaRefModuleIDMapping.ContainsKey(hrefValue))
				return schemaRefModuleIDMapping[hrefValue];

			string moduleName = hrefValue.Split('/').Last();

			return schemaRefModuleIDMapping.Single(x => x.Key.EndsWith(moduleName)).Value;
		}
	}
}
