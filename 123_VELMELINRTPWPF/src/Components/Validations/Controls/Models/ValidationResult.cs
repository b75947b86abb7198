/*
 * Wraps one validation engine result for display, passing most values straight through and
 * computing the rest on first use. The table code list and the repository lookups for the rule's
 * tables are held in Lazy values, and the parsed context and scope are cached in fields after
 * their first read. Parsing goes through a parser shared under a lock. Reading VariableScope also
 * reads DTOTables and VariableContext, so it triggers the table lookups and the context parse as
 * well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VELMELIN.Particles.Validation.Engine.Models;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Validation.RuleParser;
using VELMELIN.RTK.Validation.RuleParser.Model;
using IValidationRule = VELMELIN.RTK.Validation.RuleParser.Model.IValidationRule;

using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.Validations.Controls.Models
{
    public class ValidationResult
    {
        private readonly Regex _variableRegex;
        private readonly IParser _parser;
        private readonly IValidationResult _result;
        readonly Lazy<string> _tables;
        readonly Lazy<IEnumerable<ITable>> _dtoTables;
        /// <summary>
        /// Null until VariableScope is first read; then holds the parsed scope keyed by table code
        /// with spaces as underscores.
        /// </summary>
        private Dictionary<string, List<IVariableNode>> _scope;
        /// <summary>
        /// Null until VariableContext is first read.
        /// </summary>
        private Dictionary<IVariableNode, List<string>> _context;

        public ValidationResult(IValidationResult result, Regex variableRegex, IParser parser)
        {
            _result = result;
            Filters = new Dictionary<int, List<string>>();
            _tables =
                new Lazy<string>(() => string.Join(",", _result.ValidationRule.Tables.Select(t => t.Code.BusinessCode)));
            ITableRepository tableRepository =
                new ServiceLocatorHelper().GetInstance<ITableRepository>();
            // Each rule table is looked up by its full owner, framework, taxonomy and table code,
            // the last with its spaces as underscores, as the program names its tables (the rules
            // write "T 01.01", the program "T_01.01"). Absent release codes are passed as null. The
            // repository is fetched now, but the lookups run only on the first read of DTOTables.
            _dtoTables = new Lazy<IEnumerable<ITable>>(() => _result.ValidationRule.Tables.Select((table) =>
                tableRepository.GetByCode(new VELMELIN.RTK.DPM.DTO.Codes.FraTaxCode(
                    table.TableCode.TaxonomyCode.FrameworkCode.OwnerCode.BusinessCode,
                    table.TableCode.TaxonomyCode.FrameworkCode.BusinessCode,
                    table.TableCode.TaxonomyCode.FrameworkCode.ReleaseCode.HasValue
                        ? table.TableCode.TaxonomyCode.FrameworkCode.ReleaseCode.Value.BusinessCode
                        : null, table.TableCode.TaxonomyCode.OwnerCode.BusinessCode,
                    table.TableCode.TaxonomyCode.BusinessCode, table.TableCode.TaxonomyCode.Version,
                    table.TableCode.TaxonomyCode.ReleaseCode.HasValue
                        ? table.TableCode.TaxonomyCode.ReleaseCode.Value.BusinessCode
                        : null, table.TableCode.OwnerCode.BusinessCode, table.TableCode.BusinessCode.Replace(" ", "_"),
                    table.TableCode.ReleaseCode.HasValue ? table.TableCode.ReleaseCode.Value.BusinessCode : null
                ))));
            this._variableRegex = variableRegex;
            this._parser = parser;
        }

        public int? InstanceID => _result.InstanceID;
        public string ValidationCode => _result.ValidationRule.Code;
        public Dictionary<int, List<string>> Filters { get; }
        public string Context => _result.Context;
        public string Scope => _result.Scope;
        public string Formula => _result.Formula;
        public string Expression => _result.Expression;
        /// <summary>
        /// The object form of each side is shown as text, with an empty string when that side is
        /// absent.
        /// </summary>
        public string LeftValue => _result.LeftSideObject == null ? string.Empty : _result.LeftSideObject.ToString();
        public string RightValue => _result.RightSideObject == null ? string.Empty : _result.RightSideObject.ToString();
        /// <summary>
        /// Absolute gap between the numeric sides, null if either is missing: left 10 and right
        /// 12.5 give 2.5.
        /// </summary>
        public double? Difference => _result.LeftSide == null || _result.RightSide == null
            ? null
            : Math.Abs(_result.LeftSide.Value - _result.RightSide.Value);
        public string ErrorMessage => _result.ValidationRule.ErrorMessage;
        public string Tables => _tables.Value;
        public string Severity => _result.ValidationRule.Severity;
        public IEnumerable<ITable> DTOTables => _dtoTables.Value;

        public Dictionary<IVariableNode, List<string>> VariableContext
        {
            get
            {
                // Parses once and caches; a null or empty Context caches an empty dictionary
                // instead, so later reads skip both branches.
                if (_context == null && !string.IsNullOrEmpty(Context))
                {
                    _context = ParseContext(Context);
                }
                else if (_context == null && string.IsNullOrEmpty(Context))
                {
                    _context = new Dictionary<IVariableNode, List<string>>();
                }
                return _context;
            }
        }

        public Dictionary<string, List<IVariableNode>> VariableScope
        {
            get
            {
                // Same caching as VariableContext: parsed once, or an empty dictionary for a null
                // or empty Scope.
                if (_scope == null && !string.IsNullOrEmpty(Scope))
                {
                    _scope = ParseScope(Scope);
                }
                else if (_scope == null && string.IsNullOrEmpty(Scope))
                {
                    _scope = new Dictionary<string, List<IVariableNode>>();
                }
                return _scope;
            }
        }

        private Dictionary<IVariableNode, List<string>> ParseContext(string context)
        {
            Dictionary<IVariableNode, List<string>> contextDictionary = new Dictionary<IVariableNode, List<string>>();
            // Each " or " alternative is parsed as a formula of its own, and every equality inside
            // it adds one value to the list of its variable node.
            foreach (string subContext in Regex.Split(this.Context, @" or "))
            {
                var parsedContext =
                    GetParsedValidationRule(subContext, null, null, null, null);
                foreach (var equalNode in GetEqualNodes(parsedContext.Formula))
                {
                    // The first child of an equality is taken as the variable and the last as the
                    // value; quotes around a string value are trimmed, so "x" in quotes is stored
                    // as x.
                    IVariableNode variableNode = equalNode.Children.First() as IVariableNode;
                    IValueNode valueNode = equalNode.Children.Last() as IValueNode;
                    if (!contextDictionary.ContainsKey(variableNode))
                    {
                        contextDictionary.Add(variableNode, new List<string>());
                    }
                    contextDictionary[variableNode].Add(valueNode.ToString().Trim('\"'));
                }
            }

            return contextDictionary;
        }

        private IValidationRule GetParsedValidationRule(string formula, string filter, string prerequisites,
            string scope, string join)
        {
            // The lock is the parser object itself, so all ValidationResult instances given the
            // same parser parse one at a time.
            lock (_parser)
            {
                return _parser.Parse(formula, filter, prerequisites, scope, join);
            }
        }

        /// <summary>
        /// Collects equality nodes depth-first, a node before its children, and keeps searching
        /// below a match, so nested equalities are included too.
        /// </summary>
        private IEnumerable<INode> GetEqualNodes(INode parsedContext)
        {
            List<INode> equalNodes = new List<INode>();
            if (parsedContext.Definition == Definition.Equal)
            {
                equalNodes.Add(parsedContext);
            }

            foreach (INode node in parsedContext.Children)
            {
                equalNodes.AddRange(GetEqualNodes(node));
            }

            return equalNodes;
        }

        private Dictionary<string, List<IVariableNode>> ParseScope(string scope)
        {
            Dictionary<string, List<IVariableNode>> variableScope = new Dictionary<string, List<IVariableNode>>();
            // Only matches whose "addresses" group succeeded are used; each is wrapped as
            // scope(...), parsed alone, and its single scope child is taken as the variable.
            foreach (Match match in _variableRegex.Matches(scope))
            {
                if (match.Groups["addresses"].Success)
                {
                    string newScope = "scope(" + match.Value + ")";
                    var parsedScope =
                        GetParsedValidationRule(null, null, null, newScope, null).Scope.Children.Single() as
                            IVariableNode;
                    // Spaces become underscores so the key takes the same form as the table codes
                    // added from DTOTables below.
                    var table = parsedScope.Table.Replace(" ", "_");
                    if (!variableScope.ContainsKey(table))
                    {
                        variableScope[table] = new List<IVariableNode>();
                    }

                    variableScope[table].Add(parsedScope);
                }
            }

            // Every table of the rule gets an entry, empty when the scope named none of its
            // variables.
            foreach (var dtoTable in DTOTables)
            {
                if (!variableScope.ContainsKey(dtoTable.Code.ConceptCode))
                {
                    variableScope[dtoTable.Code.ConceptCode] = new List<IVariableNode>();
                }
            }

            // Where any context value of a variable is empty, the scope list of that variable's
            // table is cleared, leaving an empty entry for the table. Dictionary keys are unique,
            // so Single finds the one match that Any confirmed.
            foreach (var incompleteContext in VariableContext.Where(c => c.Value.Any(v => string.IsNullOrEmpty(v))))
            {
                var nodeInScope =
                    variableScope.Where(p => p.Key == incompleteContext.Key.Table.Replace(" ", "_"));
                if (nodeInScope.Any())
                {
                    nodeInScope.Single().Value.Clear();
                }
            }

            return variableScope;
        }
    }
}
