using System.Collections.Generic;
using System.Xml.Linq;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    /// <summary>
    /// Builds a context from an XBRL context element; prefixes map the document's prefixes to the
    /// model's.
    /// </summary>
    public interface IImportContextBuilder
    {
        Context GetContext(XElement xbrlElement, XElement context, IReadOnlyDictionary<string, string> prefixes);
    }
}
