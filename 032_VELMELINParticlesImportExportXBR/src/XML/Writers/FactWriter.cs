/*
 * Builds one XBRL fact element, named by the metric QName and tied to its context through
 * contextRef. Its text is formatted according to the fact type. Number facts also get decimals and
 * unitRef. The unitRef value is read from the units map, so that map must hold the unit of every
 * number fact, or the indexer throws KeyNotFoundException. Namespaces for the metric and for QName
 * values are declared on the root element passed in, not on the fact.
 */
using System.Globalization;
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class FactWriter : IFactWriter
{
    public XElement GetFactElement(XElement xbrlElement, FactBase fact, IReadOnlyDictionary<QName, string> units)
    {
        var factElement = new XElement(XName.Get(fact.MetricQName.LocalName, fact.MetricQName.Namespace));
        factElement.SetAttributeValue("contextRef", fact.ContextId);

        switch (fact)
        {
            case DateFact timeFact:
                // Only the date part is written, in invariant format.
                factElement.SetValue(timeFact.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                break;
            case NumberFact numberFact:
                factElement.SetAttributeValue("decimals", numberFact.Decimal);
                factElement.SetAttributeValue("unitRef", units[numberFact.UnitQName]);

                switch (numberFact)
                {
                    case IntegerNumberFact integerNumberFact:
                        // Invariant culture keeps a dot as the decimal separator, so 1234.5 is
                        // written as "1234.5".
                        factElement.SetValue(integerNumberFact.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case DecimalNumberFact decimalNumberFact:
                        factElement.SetValue(decimalNumberFact.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                    default:
                        // Other number fact types rely on the value conversion of SetValue.
                        factElement.SetValue(numberFact.Value);
                        break;
                }

                break;
            case QNameFact qNameFact:
                // The value is written as prefix:localName text. That prefix resolves only because
                // the next line declares it on the root.
                factElement.SetValue($"{qNameFact.Value.Prefix}:{qNameFact.Value.LocalName}");
                xbrlElement.AddNamespace(qNameFact.Value.Namespace, qNameFact.Value.Prefix);

                break;
            default:
                factElement.SetValue(fact.Value);

                break;
        }

        xbrlElement.AddNamespace(fact.MetricQName.Namespace, fact.MetricQName.Prefix);

        return factElement;
    }
}
