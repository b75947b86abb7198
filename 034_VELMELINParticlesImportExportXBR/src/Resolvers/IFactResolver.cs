/*
 * Declares one method that builds a FactBase from a fact XML element, given a string-keyed
 * currency map of the same type ICurrencyResolver returns.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers
{
    public interface IFactResolver
    {
        FactBase GetFact(XElement factElement, IReadOnlyDictionary<string, QName> currencies);
    }
}
