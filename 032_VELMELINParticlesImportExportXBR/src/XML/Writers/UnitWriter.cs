/*
 * Creates one xbrli unit element for each distinct unit QName among the number facts. It returns
 * them keyed by that QName.
 */
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class UnitWriter : IUnitWriter
{
    public IReadOnlyDictionary<QName, XElement> GetUnitElements(XElement xbrlElement, IFactProvider factProvider)
    {
        var unitElements = new Dictionary<QName, XElement>();

        var count = 1;

        // Distinct uses QName equality, so each unit appears once, in the order first seen.
        foreach (var unitQName in factProvider.Facts.OfType<NumberFact>().Select(x => x.UnitQName).Distinct())
        {
            // The counter is incremented after use, so the third distinct unit gets "u-3".
            var unitId = $"u-{count++}";
            var unitElement = new XElement(XName.Get("unit", "http://www.xbrl.org/2003/instance"));

            unitElement.SetAttributeValue("id", unitId);

            var measure = new XElement(XName.Get("measure", "http://www.xbrl.org/2003/instance"));
            measure.Value = $"{unitQName.Prefix}:{unitQName.LocalName}";

            unitElement.Add(measure);
            xbrlElement.AddNamespace(unitQName.Namespace, unitQName.Prefix);

            unitElements.Add(unitQName, unitElement);
        }

        // This is declared even when there are no number facts and the result is empty.
        xbrlElement.AddNamespace("http://www.xbrl.org/2003/instance", "xbrli");

        return unitElements;
    }
}
