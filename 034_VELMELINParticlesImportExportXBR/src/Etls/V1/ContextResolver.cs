/*
 * Turns an XBRL scenario element into a Context by reading its xbrldi typedMember and
 * explicitMember children. Each child's dimension attribute becomes a qualified name through the
 * dimension mapper. A typed member also maps the name of its single child element as the domain,
 * and converts that child's text with the value converter unless xsi:nil is true. An explicit
 * member maps its text as the member name. Typed entries come before explicit ones, and the shared
 * hash code utility is passed to every entry and to the Context.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Import.Resolvers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;
using System.Xml.Linq;
using DimensionDto = VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.IDimension;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1
{
    public class ContextResolver : XbrlResolverBase, IContextResolver
    {
        private readonly IHashCodeUtility _hashCodeUtility;
        private readonly IValueConverter _valueConverter;
        private readonly IDtoQnameMapper<IDomain> _domainQnameMapper;
        private readonly IDtoQnameMapper<DimensionDto> _dimensionQnameMapper;
        private readonly IDtoQnameMapper<IMember> _memberQnameMapper;

        public ContextResolver(IHashCodeUtility hashCodeUtility, IValueConverter valueConverter, IDtoQnameMapper<IDomain> domainQnameMapper, IDtoQnameMapper<DimensionDto> dimensionQnameMapper, IDtoQnameMapper<IMember> memberQnameMapper)
        {
            _hashCodeUtility = hashCodeUtility;
            _valueConverter = valueConverter;
            _domainQnameMapper = domainQnameMapper;
            _dimensionQnameMapper = dimensionQnameMapper;
            _memberQnameMapper = memberQnameMapper;
        }

        // Public

        public VELMELIN.Particles.ImportExport.XBRL.Model.Context.Context GetContext(XElement scenarioElement)
        {
            // Both helpers are iterators, so XML reading, mapping and any exception they raise are
            // deferred until the combined sequence is enumerated.
            var typedContexts = GetTypedContextElements(scenarioElement);
            var explicitContexts = GetExplicitContexts(scenarioElement);

            return new XBRL.Model.Context.Context(
                Enumerable.Empty<ContextElement>()
                          .Concat(typedContexts)
                          .Concat(explicitContexts),
                _hashCodeUtility);
        }

        // Private

        private IEnumerable<TypedContext> GetTypedContextElements(XElement scenarioElement)
        {
            foreach (var element in scenarioElement.Elements(XName.Get("typedMember", "http://xbrl.org/2006/xbrldi")))
            {
                var dimensionQname = GetDimensionQName(element);

                // Single throws when the typedMember has no descendants or more than one, which
                // includes a child element that has its own nested elements.
                var domainElement = element.Descendants().Single();
                var domainQname = _domainQnameMapper.Transform(GetQName(domainElement.Name, domainElement));

                // A nil typed member gets a null value, an empty text and a true flag, and skips
                // the value converter entirely.
                if (IsNull(domainElement))
                    yield return new TypedContext(dimensionQname, domainQname, null, string.Empty, _hashCodeUtility, true);
                else
                    yield return new TypedContext(dimensionQname, domainQname, _valueConverter.Convert(domainElement.Value, domainQname), domainElement.Value, _hashCodeUtility, false);
            }
        }

        private IEnumerable<ExplicitContext> GetExplicitContexts(XElement scenarioElement)
        {
            foreach (var element in scenarioElement.Elements(XName.Get("explicitMember", "http://xbrl.org/2006/xbrldi")))
            {
                var dimensionQname = GetDimensionQName(element);
                // The element's text, not an attribute, holds the member's prefixed name, resolved
                // against this element before being mapped.
                var memberQname = _memberQnameMapper.Transform(GetQName(element.Value, element));
                yield return GetExplicitContext(dimensionQname, memberQname);
            }
        }

        private QName GetDimensionQName(XElement element)
        {
            // A typed or explicit member without a dimension attribute stops the whole import with
            // an exception that quotes the element.
            var dimensionAttrValue = element.Attribute("dimension")?.Value ?? throw new InvalidOperationException($"Unable to find dimension attribute in element\n{element}");
            return _dimensionQnameMapper.Transform(GetQName(dimensionAttrValue, element));
        }

        private bool IsNull(XElement domainElement)
        {
            var xsiNilAttribute = domainElement.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance"));
            if (xsiNilAttribute is not null)
            {
                // bool.TryParse accepts only true or false, in any letter case, so a value such as
                // 1 is not parsed and the member is treated as not nil.
                var success = bool.TryParse(xsiNilAttribute.Value, out var isNil);
                if (success)
                    return isNil;
            }
            return false;
        }

        // Protected

        protected virtual ExplicitContext GetExplicitContext(QName dimensionQname, QName memberQname) => new(dimensionQname, memberQname, _hashCodeUtility);
    }
}
