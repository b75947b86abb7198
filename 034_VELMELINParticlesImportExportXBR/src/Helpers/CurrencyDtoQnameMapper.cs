/*
 * Maps a currency QName onto the ISO currency code QName held by a matching currency in the
 * repository, matching on namespace first and then on local name. The table is built lazily from
 * GetAll on the first Transform, so the repository is read once per instance.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.DTO.Repository;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public sealed class CurrencyDtoQnameMapper : ICurrencyDtoQnameMapper
    {
        private readonly Lazy<IReadOnlyDictionary<string, IReadOnlyDictionary<string, QName>>> _mapping;

        public CurrencyDtoQnameMapper(ICurrencyRepository repository)
        {
            // Groups currencies by namespace, then indexes each group by local name; ToDictionary
            // throws ArgumentException if two currencies share both.
            _mapping = new Lazy<IReadOnlyDictionary<string, IReadOnlyDictionary<string, QName>>>(() => repository.GetAll().ToLookup(x => x.ISOCurrencyCode.Namespace, x => x).ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, QName>)x.ToDictionary(y => y.ISOCurrencyCode.LocalName, y => y.ISOCurrencyCode)));
        }

        public QName Transform(QName qname)
        {
            // Both failures throw ArgumentOutOfRangeException, with messages telling an unknown
            // namespace apart from an unknown local name.
            if (_mapping.Value.ContainsKey(qname.Namespace))
            {
                if (_mapping.Value[qname.Namespace].ContainsKey(qname.LocalName))
                    return _mapping.Value[qname.Namespace][qname.LocalName];
                else
                    throw new ArgumentOutOfRangeException($"Unable to resolve model currency for QName {qname}.");
            }
            else
                throw new ArgumentOutOfRangeException($"Unable to resolve model currency prefix for namespace {qname.Namespace}.");
        }
    }
}
