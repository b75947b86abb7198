/*
 * Builds a map from the prefixes declared on the instance's xbrl element to the prefixes a
 * database view assigns to the same namespaces. The database pairs are loaded first. Only
 * namespaces the document actually declares end up in the result, keyed by the document's own
 * prefix.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.ImportExport.XBRL.Importer
{
	public class PrefixesProvider
	{
		private readonly XName _xbrlName;

		public PrefixesProvider()
		{
			_xbrlName = XName.Get("xbrl", "http://www.xbrl.org/2003/instance");
		}

		public Dictionary<string, string> GetPrefixesMapping(IDatabase database, XDocument document)
		{
			Dictionary<string, string> namespacePrefixes = new Dictionary<string, string>();

			// DISTINCT removes repeated pairs but not one namespace paired with two prefixes, and
			// Add then throws on the repeated namespace.
			using(IDataReader dataReader = database.ExecuteReader("SELECT DISTINCT gnp.Namespace, gnp.Prefix FROM vwGetNamespacesPrefixes gnp;"))
			{
				while(dataReader.Read())
				{
					namespacePrefixes.Add(dataReader.GetString(0), dataReader.GetString(1));
				}
			}

			return GetNamespacePrefixes(document, namespacePrefixes);
		}

		private Dictionary<string, string> GetNamespacePrefixes(XDocument document, IReadOnlyDictionary<string, string> namespaceToPrefixMapping)
		{
			Dictionary<string, string> prefixes = new Dictionary<string, string>();

			// First throws when the document contains no xbrl element.
			XElement xbrlElement = document.Root.DescendantsAndSelf(_xbrlName).First();
		    foreach(KeyValuePair<string, string> keyValuePair in namespaceToPrefixMapping)
		    {
		        // A null prefix means the namespace has no prefix in scope on the xbrl element, so
		        // that database entry is skipped.
		        string prefix = xbrlElement.GetPrefixOfNamespace(keyValuePair.Key);
				if(prefix != null)
					prefixes.Add(prefix, keyValuePair.Value);
		    }

			return prefixes;
		}
	}
}
