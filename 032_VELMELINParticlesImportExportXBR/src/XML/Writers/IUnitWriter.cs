/*
 * Declares creation of the unit elements for the facts' units, keyed by unit QName.
 */
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Common;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IUnitWriter
    {
        IReadOnlyDictionary<QName, XElement> GetUnitElements(XElement xbrlElement, IFactProvider factProvider);
    }
}
