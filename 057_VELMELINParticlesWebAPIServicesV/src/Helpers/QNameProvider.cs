/*
 * Builds three lookup tables once, in the constructor, from table structures and a member
 * repository, then rewrites validation contexts and member qnames into labelled forms by lookup.
 * Explicit dimension contexts are keyed as "{t:table, axis:rc}=\"memberId\"". Each such key maps
 * to the member's XBRL qname, with its label in one table and without it in the parsable table.
 * When an exact context misses, the lookup retries with a lazily built reduced key that keeps only
 * the table and the last axis coordinate. A lookup that finds nothing returns its input unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using Enums = VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers
{
    public class QNameProvider : IQnameProvider
    {
        private readonly IReadOnlyDictionary<string, string> _contextCache;
        private readonly IReadOnlyDictionary<string, string> _parsableContextCache;
        /// <summary>
        /// Keys "[qname]" to "[qname] (label)".
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> _enumerationLabelCache;
        private readonly Regex _variableRegex;

        public QNameProvider(IEnumerable<IDDSStructure> ddsStructures, IMemberRepository memberRepository)
        {
            // Captures the "t:" table coordinate and, because ".*" is greedy, the last x, y or z
            // coordinate; each capture runs up to the next comma or closing brace.
            _variableRegex = new Regex("(?<table>t:[^,]+).*(?<ordinate>[zxy]:[^,}]+)", RegexOptions.Compiled);

            // Parallel.ForEach below fills these from several threads, so they must be concurrent.
            // When two structures produce the same key, TryAdd keeps whichever arrives first.
            var contextCache = new ConcurrentDictionary<string, string>();
            var parsableContextCache = new ConcurrentDictionary<string, string>();
            var enumerationLabelCache = new ConcurrentDictionary<string, string>();

            // Labels are keyed by the integer form of the "DB" external code. Duplicate codes make
            // ToDictionary throw. Every member ID looked up below must appear here, or the indexer
            // throws KeyNotFoundException.
            var membersToLabel = memberRepository.GetAll().ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DB"]), 
                x => x.Label.First().Value);

            Parallel.ForEach(ddsStructures, ddsStructure =>
            {
                foreach (var explicitdimension in ddsStructure.ContextColumns.Where(x => x is IDDSSemiOpenContextColumn).Cast<IDDSSemiOpenContextColumn>())
                {
                    // For example, table T1 with sheet orientation and RC code "S001" gives
                    // "{t:T1, z:s001}=".
                    var sheetContextCode =
                        $"{{t:{ddsStructure.TableCode.Code}, {GetOrientation(explicitdimension.Orientation)}:{explicitdimension.RcCode.ToLower()}}}=";
                    foreach (var member in explicitdimension.PossibleMembers)
                    {
                        var key = $"{sheetContextCode}\"{member.ID}\"";
                        var value = $"{sheetContextCode}[{member.XBRL}] ({membersToLabel[member.ID]})";
                        contextCache.TryAdd(key, value);
                        parsableContextCache.TryAdd(key, $"{sheetContextCode}[{member.XBRL}]");
                    }
                }

                // Enumeration fact columns and semi-open context columns both feed the qname label
                // cache; other column kinds are ignored.
                foreach (var column in ddsStructure.Columns)
                {
                    if (column is IDDSEnumerationFactColumn enumerationfact)
                    {
                        UpdateMemberCache(enumerationfact.PossibleMembers);
                    }
                    else if (column is IDDSSemiOpenContextColumn openContext)
                    {
                        UpdateMemberCache(openContext.PossibleMembers);
                    }
                }

                void UpdateMemberCache(IEnumerable<ConceptCode> members)
                {
                    foreach (var member in members)
                    {
                        enumerationLabelCache.TryAdd($"[{member.XBRL}]", $"[{member.XBRL}] ({membersToLabel[member.ID]})");
                    }
                }
            });

            _contextCache = contextCache;
            _parsableContextCache = parsableContextCache;
            _enumerationLabelCache = enumerationLabelCache;
        }

        public string GetQNameContext(string context, Lazy<(string, string)?> tmpKeyTuple)
        {
            return GetQNameContext(context, _contextCache, tmpKeyTuple);
        }

        public string GetQNameParsableContext(string context, Lazy<(string, string)?> tmpKeyTuple)
        {
            return GetQNameContext(context, _parsableContextCache, tmpKeyTuple);
        }

        public Lazy<(string, string)?> GetTmpKeyTuple(string context)
        {
            // Deferred so that the regex and string work run only when a direct cache lookup
            // misses.
            return new Lazy<(string, string)?>(() =>
            {
                var match = _variableRegex.Match(context);
                if (match.Success)
                {
                    // For "{t:T1, x:c010, z:s001} = \"42\"", the variable is "{t:T1, x:c010,
                    // z:s001}", the value is "\"42\"" and the key is "{t:T1, z:s001}=\"42\"",
                    // which has the same shape as a sheet context key.
                    var values = context.Split('=');
                    var variable = values[0].Trim();
                    var value = string.Join(
                        "=",
                        values.Skip(1).Select(x => x.Trim()));
                    var key = $"{{{match.Groups["table"].Value}, {match.Groups["ordinate"].Value}}}={value}";
                    return (variable, key);
                }

                return null;
            });
        }

        /// <summary>
        /// Tries the exact context first. On a miss it forces the lazy key, and if the reduced key
        /// is cached, it returns the caller's variable followed by the cached text after its first
        /// '='. Example: the cached value "{t:T1, z:s001}=[a:b] (L)" with the variable "{t:T1,
        /// x:c010, z:s001}" gives "{t:T1, x:c010, z:s001}=[a:b] (L)".
        /// </summary>
        private string GetQNameContext(string context, IReadOnlyDictionary<string, string> cache, Lazy<(string, string)?> keyTuple)
        {
            if (cache.ContainsKey(context))
            {
                return cache[context];
            }

            if (keyTuple.Value.HasValue)
            {
                if (cache.ContainsKey(keyTuple.Value.Value.Item2))
                {
                    return $"{keyTuple.Value.Value.Item1}=" +
                        $"{string.Join("=", cache[keyTuple.Value.Value.Item2].Split('=').Skip(1).Select(x => x.Trim()))}";
                }
            }

            return context;
        }

        public string GetQNameLabel(string qname)
        {
            return !_enumerationLabelCache.ContainsKey(qname) ? qname : _enumerationLabelCache[qname];
        }

        /// <summary>
        /// Maps a header orientation to the axis letter used in context keys; any other value
        /// throws NotImplementedException.
        /// </summary>
        private string GetOrientation(Enums.HeaderOrientation orientation)
        {
            switch (orientation)
            {
                case Enums.HeaderOrientation.COLUMNS:
                    return "x";
                case Enums.HeaderOrientation.ROWS:
                    return "y";
                case Enums.HeaderOrientation.SHEETS:
                    return "z";
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
