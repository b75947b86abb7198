/*
 * Turns the failed results, and optionally the passed results, of a validation results repository
 * into result models. In these models, member codes in contexts and formulas are replaced by
 * qnames and labels from an IQnameProvider. Each explicit dimension assignment in a context is
 * rewritten twice, once in labelled form and once in parsable form, and both rewrites share one
 * lazy fallback key. Every bracketed qname in a formula is replaced by its labelled form, and the
 * original formula is kept alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers
{
    internal class ValidationResultHelper
    {
        private readonly IQnameProvider _qnameProvider;
        private readonly Regex _explicitDimensionContextRegex;
        private readonly Regex _qnameRegex;

        public ValidationResultHelper(IQnameProvider qnameProvider)
        {
            _qnameProvider = qnameProvider;
            // Matches an explicit dimension assignment such as "{t:T1, z:s001} = \"42\"": a braced
            // coordinate list, an optional space on each side of '=', then a quoted run of digits.
            _explicitDimensionContextRegex = new Regex("{[^}]+} ?= ?\"\\d+\"", RegexOptions.Compiled);
            // Matches a bracketed qname such as "[a:b]", stopping at the first closing bracket.
            _qnameRegex = new Regex("\\[[^\\]]+\\]", RegexOptions.Compiled);
        }

        public IEnumerable<IValidationResult> GetModel(IValidationResultsRepository validationResultRepository, bool withPassedResults = true)
        {
            // Failed results come first and are flagged false; passed results follow, flagged
            // true, only when requested.
            var result = new List<IValidationResult>();
            result.AddRange(GetResults(validationResultRepository.FailedResultsRepository, false));
            if (withPassedResults)
            {
                result.AddRange(GetResults(validationResultRepository.PassedResultsRepository, true));
            }
            return result;
        }

        private IEnumerable<IValidationResult> GetResults(IResultRepository resultRepository, bool result)
        {
            var retVal = new List<IValidationResult>();
            if (resultRepository.HasResults)
            {
                // The page count is read from page 0's result set, and then each page from 0 up to
                // that count is fetched in turn.
                var pages = resultRepository.GetResults(0).PageCount;
                for (var pageNumber = 0; pageNumber < pages; pageNumber++)
                {
                    foreach (var validationResult in resultRepository.GetResults(pageNumber).ValidationResults)
                    {
                        string context;
                        string parsableContext;
                        // Null or empty contexts pass through as they are, without running the
                        // regex.
                        if (string.IsNullOrEmpty(validationResult.Context))
                        {
                            context = validationResult.Context;
                            parsableContext = validationResult.Context;
                        }
                        else
                        {
                            var explicitDimensionContextMatches = _explicitDimensionContextRegex.Matches(validationResult.Context);
                            // Built once per result so both rewrites below share the same lazy
                            // keys, which means a fallback key is computed at most once per
                            // assignment.
                            var replaceValues = GetReplaceValues(explicitDimensionContextMatches);

                            context = GetContext(validationResult.Context, replaceValues);
                            parsableContext = GetParsableContext(validationResult.Context, replaceValues);
                        }

                        retVal.Add(new ValidationResult(validationResult, result, context, parsableContext, GetFormula(validationResult.Formula), validationResult.Formula));
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Repeated assignments in one context collapse into one entry, because each later Replace
        /// call substitutes every occurrence of its key anyway.
        /// </summary>
        private IReadOnlyDictionary<string, Lazy<(string, string)?>> GetReplaceValues(MatchCollection explicitDimensionContextMatches)
        {
            var retVal = new Dictionary<string, Lazy<(string, string)?>>();
            foreach (var match in explicitDimensionContextMatches.Cast<Match>())
            {
                if (!retVal.ContainsKey(match.Value))
                {
                    retVal.Add(match.Value, _qnameProvider.GetTmpKeyTuple(match.Value));
                }
            }
            return retVal;
        }

        private string GetFormula(string formula)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return formula;
            }

            var qnameMatches = _qnameRegex.Matches(formula);
            // Distinct, so each qname is looked up once; Replace then changes every occurrence of
            // it.
            var qNames = qnameMatches.Cast<Match>().Select(x => x.Value).Distinct();
            foreach (var qName in qNames)
            {
                formula = formula.Replace(qName, _qnameProvider.GetQNameLabel(qName));
            }
            return formula;
        }

        private string GetContext(string context, IReadOnlyDictionary<string, Lazy<(string, string)?>> replaceValues)
        {
            return GetContext(context, replaceValues, _qnameProvider.GetQNameContext);
        }

        private string GetParsableContext(string context, IReadOnlyDictionary<string, Lazy<(string, string)?>> replaceValues)
        {
            return GetContext(context, replaceValues, _qnameProvider.GetQNameParsableContext);
        }

        /// <summary>
        /// Replaces each matched assignment text with whatever the given provider method returns,
        /// so an assignment the provider cannot resolve stays as it was.
        /// </summary>
        private string GetContext(string context, IReadOnlyDictionary<string, Lazy<(string, string)?>> replaceValues, System.Func<string, Lazy<(string, string)?>, string> getContextFactory)
        {
            foreach (var recordKeyTuplePair in replaceValues)
            {
                context = context.Replace(recordKeyTuplePair.Key, getContextFactory(recordKeyTuplePair.Key, recordKeyTuplePair.Value));
            }
            return context;
        }
    }
}
