/*
 * Indexes every object of a repository by QName so that QNames read from XBRL can be turned back
 * into model objects. It also derives a namespace-to-prefix table from those QNames. Both tables
 * are Lazy and built on first use. The prefix table reads the object table, so the first Transform
 * also loads every object. Subclasses choose the key by overriding GetQName.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public class DtoQnameMapper<TReturnType, TCode> : IDtoQnameMapper<TReturnType>
        where TReturnType : class, IQNameProvider
        where TCode : IDTOCode
    {
        private readonly Lazy<IReadOnlyDictionary<QName, TReturnType>> _objectCache;
        private readonly Lazy<IReadOnlyDictionary<string, string>> _namespaceCache;

        public DtoQnameMapper(IRepository<TReturnType, TCode> repository)
        {
            _objectCache = new Lazy<IReadOnlyDictionary<QName, TReturnType>>(() =>
            {
                // GetQName is virtual and runs here, inside the lazy factory, so a subclass
                // override is in effect by the time the table is built.
                var lookup = repository.GetAll().ToLookup(x => GetQName(x), x => x);
                var isMemberRepository = typeof(TReturnType) == typeof(IMember);
                var lookupDictionary = lookup.ToDictionary(x => x.Key, x =>
                {
                    // For members, a QName shared by several members must belong to exactly one
                    // member outside the MET domain, or Single throws; for any other type, a
                    // duplicate QName makes Single throw.
                    if(isMemberRepository && x.Count() > 1)
                        return x.OfType<IMember>().Single(y => y.MemberCode.DomainCode.BusinessCode != "MET") as TReturnType; //Select the non-MET member if multiple members share a QName.
                    else
                        return x.Single();
                });
                return lookupDictionary;
            });
            // When one namespace appears with several prefixes, the first prefix met wins.
            _namespaceCache = new Lazy<IReadOnlyDictionary<string, string>>(() => _objectCache.Value.Keys.ToLookup(x => x.Namespace, x => x.Prefix).ToDictionary(x => x.Key, x => x.First()));
        }

        public TReturnType Resolve(QName qname)
        {
            if (_objectCache.Value.ContainsKey(qname))
                return _objectCache.Value[qname];
            else
                throw new ArgumentOutOfRangeException($"Unable to resolve {typeof(TReturnType)} based on QName {qname}.");
        }

        /// <summary>
        /// Keeps the namespace and local name and swaps in the model's prefix; for example, p:x
        /// whose namespace the model writes as q becomes q:x.
        /// </summary>
        public QName Transform(QName qname)
        {
            if (_namespaceCache.Value.ContainsKey(qname.Namespace))
                return new QName(qname.Namespace, _namespaceCache.Value[qname.Namespace], qname.LocalName);
            else
                throw new ArgumentOutOfRangeException($"Unable to resolve model prefix for namespace {qname.Namespace}.");
        }

        protected virtual QName GetQName(TReturnType modelObject) => modelObject.QName;
    }
}
