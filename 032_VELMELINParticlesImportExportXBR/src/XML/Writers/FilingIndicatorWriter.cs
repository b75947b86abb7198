/*
 * Builds the filing indicators container. It holds one filingIndicator child for each distinct
 * business template code, and every child points to the same context id. A repeated code is
 * skipped, so the first indicator for a template decides its filed flag.
 */
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class FilingIndicatorWriter : IFilingIndicatorWriter
{
    public XElement GetFilingIndicatorElement(XElement xbrlElement, IEnumerable<FilingIndicator> filingIndicators, string contextId)
    {
        var filingIndicatorsElement = new XElement(XName.Get("fIndicators", "http://www.eurofiling.info/xbrl/ext/filing-indicators"));

        var usedTemplates = new HashSet<string>();

        foreach (var indicator in filingIndicators)
        {
            // HashSet.Add returns false for a code already seen, so later duplicates are ignored.
            if (usedTemplates.Add(indicator.BusinessTemplateCode))
            {
                var indicatorElement = new XElement(XName.Get("filingIndicator", "http://www.eurofiling.info/xbrl/ext/filing-indicators"));

                indicatorElement.SetAttributeValue("contextRef", contextId);

                // The filed attribute is written only when the value is false, so indicators that
                // are filed carry no attribute.
                if (!indicator.Filed)
                    indicatorElement.SetAttributeValue(XName.Get("filed", "http://www.eurofiling.info/xbrl/ext/filing-indicators"), indicator.Filed);

                indicatorElement.SetValue(indicator.BusinessTemplateCode);

                filingIndicatorsElement.Add(indicatorElement);
            }
        }

        // The prefix is declared on the root even when no indicators were given.
        xbrlElement.AddNamespace("http://www.eurofiling.info/xbrl/ext/filing-indicators", "find");

        return filingIndicatorsElement;
    }
}
