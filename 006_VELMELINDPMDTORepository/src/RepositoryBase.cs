/*
 * Generic in-memory repository that loads every mapped object once at construction, keys it by its
 * code, and answers lookups by code or by parent code. The parent index maps each parent code type
 * to a lookup from parent code to children. It is built first from properties of TCode, then
 * extended transitively through properties of already indexed code types, then from an optional
 * explicit mapping. After construction both caches are only read.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Concepts;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.DPM.DTO.Repository
{
    public class RepositoryBase<TReturnType, TCode> : IRepository<TReturnType, TCode> where TReturnType : class, IDTOObject where TCode : IDTOCode
    {
        private readonly ILogger _logger;

        private readonly ConcurrentDictionary<TCode, TReturnType> _objectCache;

        public RepositoryBase(IMapper mapper, ILogger<RepositoryBase<TReturnType, TCode>> logger)
            : this(mapper, logger, null)
        { }

        /// <summary>
        /// Keyed by the runtime type of a parent code; field initialisers run before the
        /// constructor body, so it exists when RebuildParentCache fills it.
        /// </summary>
        private readonly Dictionary<Type, ILookup<IDTOCode, TReturnType>> _parentCache = new Dictionary<Type, ILookup<IDTOCode, TReturnType>>();

        public RepositoryBase(
            IMapper mapper,
            ILogger<RepositoryBase<TReturnType, TCode>> logger,
            IReadOnlyDictionary<Type, IReadOnlyDictionary<IDTOCode, IEnumerable<TCode>>> additionalParentMapping
            )
        {
            _logger = logger;
            _objectCache = new ConcurrentDictionary<TCode, TReturnType>();

            //Initialize the object cache
            var objects = mapper.Map<TReturnType>();
            foreach (var mappedObject in objects)
            {
                // When two objects share a code, TryAdd keeps the first and ignores the later
                // ones.
                _objectCache.TryAdd(GetObjectCode(mappedObject), mappedObject);
            }

            RebuildParentCache(mapper.GetParentCodeTypes(), additionalParentMapping);
        }


        public virtual IEnumerable<TReturnType> GetByParent<TParentCode>(TParentCode parentCode) where TParentCode : IDTOCode
        {
            if (parentCode == null) throw new ArgumentNullException();
            var type = parentCode.GetType();
            if (!_parentCache.ContainsKey(type)) throw new ArgumentOutOfRangeException($"{typeof(TReturnType)} doesn't have parents with code type {type}");

            // Indexing an ILookup with an unknown parent code yields an empty sequence rather than
            // throwing.
            return _parentCache[type][parentCode];
        }

        public IEnumerable<TReturnType> GetAll()
        {
            return _objectCache.Values;
        }

        public TReturnType GetByCode(TCode code)
        {
            _objectCache.TryGetValue(code, out var returnValue);
            // A missing code leaves returnValue null, which is reported as
            // IndexOutOfRangeException.
            if (returnValue == null) throw new IndexOutOfRangeException();
            return returnValue;
        }

        private void RebuildParentCache(IEnumerable<Type> parentCodeTypes, IReadOnlyDictionary<Type, IReadOnlyDictionary<IDTOCode, IEnumerable<TCode>>> additionalParentMapping = null)
        {


            var missingCodeTypes = parentCodeTypes.ToList();
            foreach (var codeType in parentCodeTypes)
            {
                // Matching is by exact property type; SingleOrDefault throws if TCode has more
                // than one property of this type.
                var prop = typeof(TCode).GetProperties().SingleOrDefault(x => x.PropertyType == codeType);
                if (prop != null)
                {
                    missingCodeTypes.Remove(codeType);
                    // For a Nullable<T> property the key is T, because GetByParent uses GetType on
                    // its argument, and a boxed nullable reports its underlying type.
                    if (System.Nullable.GetUnderlyingType(prop.PropertyType) != null)
                        _parentCache.Add(System.Nullable.GetUnderlyingType(prop.PropertyType), _objectCache.ToLookup(x => prop.GetValue(x.Key) as IDTOCode, x => x.Value));
                    else
                        _parentCache.Add(prop.PropertyType, _objectCache.ToLookup(x => prop.GetValue(x.Key) as IDTOCode, x => x.Value));

                }
            }

            // The guard avoids building the joined string when debug logging is off.
            if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("{objectType} - Found root codes: {rootCodes}", typeof(TReturnType), string.Join(",", parentCodeTypes.Except(missingCodeTypes).ToList()));

            if (missingCodeTypes.Count > 0)
                ExtractParents(missingCodeTypes);

            if (additionalParentMapping == null)
                return;

            foreach (var parentMapping in additionalParentMapping)
            {
                // Each parent's child codes are flattened into (parent, child) pairs; a child
                // absent from the object cache throws KeyNotFoundException, and a type already
                // indexed makes Add throw.
                _parentCache.Add(parentMapping.Key, parentMapping.Value.SelectMany(p => p.Value, Tuple.Create).ToLookup(p => p.Item1.Key, p => _objectCache[p.Item2]));
            }
        }

        private void ExtractParents(IEnumerable<Type> parentCodeTypes)
        {
            //Find parents Code Type Parents
            var missingCodeTypes = parentCodeTypes.ToList();
            // Keys are copied first because the loop adds entries to _parentCache.
            foreach (var foundType in _parentCache.Keys.ToList())
            {
                foreach (var codeType in parentCodeTypes)
                {
                    var prop = foundType.GetProperties().SingleOrDefault(x => x.PropertyType == codeType);
                    if (prop != null)
                    {
                        missingCodeTypes.Remove(codeType);
                        // Re-keys an existing index one level up: if objects are indexed by code
                        // type A and A has a property of type B, each A group's children are filed
                        // under that A code's B value. Null keys stay null, and TryAdd keeps the
                        // first index built for a type.
                        _parentCache.TryAdd(prop.PropertyType, _parentCache[foundType].SelectMany(x => x, (grouping, element) => new { parent = grouping.Key == null ? null : prop.GetValue(grouping.Key) as IDTOCode, element }).ToLookup(x => x.parent, x => x.element));
                    }
                }
            }

            // Recurses while a round finds anything, so types indexed in this round are searched
            // in the next; a round that finds nothing ends the recursion.
            if (missingCodeTypes.Count() != parentCodeTypes.Count())
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug("{TReturnType} - Found codes {foundCodes}, looking for more", typeof(TReturnType), string.Join(",", parentCodeTypes.Except(missingCodeTypes)));
                ExtractParents(missingCodeTypes);
            }
            else if (_logger.IsEnabled(LogLevel.Debug))
                _logger.LogDebug("{TReturnType} - No more codes found, missing codes {missingCodes}", typeof(TReturnType), string.Join(", ", missingCodeTypes.ToList()));
        }

        private TCode GetObjectCode(IDTOObject instance)
        {
            // The cast through object lets the generic conversion compile; a code of another type
            // throws InvalidCastException at runtime.
            return (TCode)(object)instance.Code;
        }
    }
}
