/*
 * Builds an xbrldi typedMember element for a typed dimension. The dimension attribute is written
 * as prefix:localName. A child element named by the domain QName holds the value. A null context
 * gets xsi:nil="true" and no text. Date values are formatted from the original object as
 * yyyy-MM-dd, and all other values use the prepared Value string. The xbrldi, dimension and domain
 * namespaces are declared on the root so that these prefixes resolve.
 */
using System.Globalization;
using System.Xml.Linq;
using VELMELIN.Particles.ImportExport.XBRL.Export.XML.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.XML.Writers;

public sealed class TypedContextWriter : ITypedContextWriter
{
    public XElement GetTypedContextElement(XElement xbrlElement, TypedContext typedContext)
    {
        var contextTypedMember = new XElement(XName.Get("typedMember", "http://xbrl.org/2006/xbrldi"));

        // The prefix sits inside attribute text, so it works only because its namespace is
        // declared on the root further down.
        contextTypedMember.SetAttributeValue("dimension", $"{typedContext.DimensionQName.Prefix}:{typedContext.DimensionQName.LocalName}");

        var memberElement = new XElement(XName.Get(typedContext.DomainQName.LocalName, typedContext.DomainQName.Namespace));

        if (typedContext.IsNull)
        {
            memberElement.SetAttributeValue(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance"), "true");
            xbrlElement.AddNamespace("http://www.w3.org/2001/XMLSchema-instance", "xsi");
        }
        else
        {
            // The switch uses the original object, so a DateOnly is formatted here instead of
            // using the prepared text.
            switch (typedContext.ValueObject)
            {
                case DateOnly dateValue:
                    memberElement.SetValue(dateValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case DateTime dateTimeValue:
                    memberElement.SetValue(dateTimeValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                default:
                    memberElement.SetValue(typedContext.Value);
                    break;
            }
        }

        contextTypedMember.Add(memberElement);

        xbrlElement.AddNamespace("http://xbrl.org/2006/xbrldi", "xbrldi");
        xbrlElement.AddNamespace(typedContext.DimensionQName.Namespace, typedContext.DimensionQName.Prefix);
        xbrlElement.AddNamespace(typedContext.DomainQName.Namespace, typedContext.DomainQName.Prefix);

        return contextTypedMember;
    }
}
