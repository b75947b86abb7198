/*
 * Builds a lookup from the id of each XBRL instance unit element anywhere in the document to the
 * local name of the single measure inside it. The measure's name is resolved through QName with
 * the caller's prefix map, so that map has to be built first, for example by PrefixesProvider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VELMELIN.RTK.ImportExport.XBRL.Importer.Helpers;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer
{
	internal class CurrenciesProvider
	{
		private readonly XName _unitElementName = XName.Get("unit", "http://www.xbrl.org/2003/instance");
		private readonly XName _measureElementName = XName.Get("measure", "http://www.xbrl.org/2003/instance");

		public IReadOnlyDictionary<string, string> GetCurrencies(XDocument document, IReadOnlyDictionary<string, string> prefixes)
		{
			Dictionary<string, string> currencies = new Dictionary<string, string>();

			IEnumerable<XElement> unitElements = document.Descendants(_unitElementName);
			foreach(XElement unitElement in unitElements)
			{
				string unitId = unitElement.Attribute("id").Value;
				// Single throws when a unit holds no measure or more than one, as a unit made of a
				// divide of two measures would.
				XElement measureValue = unitElement.Descendants(_measureElementName).Single();
				// Add throws on a repeated unit id.
				currencies.Add(unitId, new QName(measureValue, prefixes).GetLocalName());
			}

			return currencies;
		}
	}
}
