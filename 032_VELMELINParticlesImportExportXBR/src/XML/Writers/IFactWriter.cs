/*
 * Declares creation of a fact's XML element, with unit ids looked up by unit QName in the given
 * map.
 */
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers
{
    public interface IFactWriter
    {
        XElement GetFactElement(XElement xbrlElement, FactBase fact, IReadOnlyDictionary<QName, string> units);
    }
}
