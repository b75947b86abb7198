/*
 * Maps each xbrli:unit id in an instance to a QName for its measure, so that facts can later look
 * up their unit by unitRef. The xbrli:pure measure is kept as is, and every other measure goes
 * through the currency mapper.
 */
using System.Xml.Linq;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;

public sealed class CurrencyResolver : XbrlResolverBase, ICurrencyResolver
{
    private readonly ICurrencyDtoQnameMapper _currencyDtoQnameMapper;

    public CurrencyResolver(ICurrencyDtoQnameMapper currencyDtoQnameMapper)
    {
        _currencyDtoQnameMapper = currencyDtoQnameMapper;
    }

    public IReadOnlyDictionary<string, QName> ResolveCurrencies(XElement rootElement)
    {
        Dictionary<string, QName> currencies = [];

        foreach (var xbrlUnit in rootElement.Descendants(XName.Get("unit", "http://www.xbrl.org/2003/instance")))
        {
            // Each unit must carry an id and a direct measure child. Only the first measure is
            // read, and a repeated id makes Dictionary.Add throw.
            var id = xbrlUnit.Attribute("id")!.Value;
            var measureElement = xbrlUnit.Element(XName.Get("measure", "http://www.xbrl.org/2003/instance"))!;

            var currencyQName = GetQName(measureElement.Value, measureElement);

            if (currencyQName.LocalName == "pure" && currencyQName.Namespace == "http://www.xbrl.org/2003/instance")
                currencies.Add(id, new QName("http://www.xbrl.org/2003/instance", "xbrli", "pure"));
            else
                currencies.Add(id, _currencyDtoQnameMapper.Transform(currencyQName));
        }

        return currencies;
    }
}
