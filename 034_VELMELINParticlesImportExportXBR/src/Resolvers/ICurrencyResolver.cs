/*
 * Declares one method that reads currencies from a root XML element into a read-only, string-keyed
 * map of QNames.
 */
using VELMELIN.DPM.Model.Codes;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers
{
    public interface ICurrencyResolver
    {
        IReadOnlyDictionary<string, QName> ResolveCurrencies(XElement rootElement);
    }
}
