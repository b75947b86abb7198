/*
 * Turns up to six rule texts into one validation rule object, each text run through its own Irony
 * grammar parser that the constructor builds once and every call reuses. ParseNode takes the
 * single child under the parse tree's root and hands it to ParserFactory. The factory picks a node
 * parser, and that parser's Parse builds the model node, calling back into the factory for any
 * child nodes. A null or empty text leaves its slot null in the resulting ValidationRule. A text
 * that fails its grammar stops the whole call with a FormatException.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Factory;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony
{
    public class IronyParser : IParser
    {
        readonly ParserFactory _factory;

        readonly global::Irony.Parsing.Parser _validationRuleParser, _filterRuleParser, _scopeParser, _joinParser, _prerequisiteParser, _customMarginParser;
        /// <summary>
        /// All six grammars are compiled here, once per IronyParser, so each Parse call only runs
        /// the parsers and does not rebuild the language data.
        /// </summary>
        public IronyParser()
        {
            _factory = new ParserFactory();

            _validationRuleParser = new global::Irony.Parsing.Parser(new LanguageData(new ValidationRuleGrammar()));
            _filterRuleParser = new global::Irony.Parsing.Parser(new LanguageData(new FilterGrammar()));
            _scopeParser = new global::Irony.Parsing.Parser(new LanguageData(new ScopeGrammar()));
            _joinParser = new global::Irony.Parsing.Parser(new LanguageData(new JoinGrammar()));
            _prerequisiteParser = new global::Irony.Parsing.Parser(new LanguageData(new PrerequsitesGrammar()));
            _customMarginParser = new global::Irony.Parsing.Parser(new LanguageData(new CustomMarginGrammar()));
        }

        /// <summary>
        /// Passes an empty custom margin, so the rule built by this overload always has a null
        /// custom margin node.
        /// </summary>
        public IValidationRule Parse(string validationRule, string filter, string prerequisites, string scope, string join)
            => Parse(validationRule, filter, prerequisites, scope, join, string.Empty);

        public IValidationRule Parse(string validationRule, string filter, string prerequisites, string scope, string join, string customMargin)
        {
            // Every slot starts null and stays null when its text is null or empty, so the rule
            // can hold any mix of present and absent parts.
            INode validationRuleNode = null, filterNode = null, prerequisiteNode = null, scopeNode = null, joinNode = null, customMarginNode = null;
            if (!string.IsNullOrEmpty(validationRule))
                validationRuleNode = ParseNode(validationRule, _validationRuleParser);

            if (!string.IsNullOrEmpty(filter))
                filterNode = ParseNode(filter, _filterRuleParser);

            if (!string.IsNullOrEmpty(prerequisites))
                prerequisiteNode = ParseNode(prerequisites, _prerequisiteParser);

            if (!string.IsNullOrEmpty(scope))
                scopeNode = ParseNode(scope, _scopeParser);

            if (!string.IsNullOrEmpty(join))
                joinNode = ParseNode(join, _joinParser);

            if (!string.IsNullOrEmpty(customMargin))
                customMarginNode = ParseNode(customMargin, _customMarginParser);

            return new Irony.Model.ValidationRule(validationRuleNode, filterNode, prerequisiteNode, scopeNode, joinNode, customMarginNode);
        }

        INode ParseNode(string ruleOrFilter, global::Irony.Parsing.Parser parser)
        {
            // A text that does not fit the grammar gives a tree without a root, so its parser
            // messages are raised before the Root read below.
            var treeParsed = parser.Parse(ruleOrFilter);
            if (treeParsed.HasErrors())
                throw new FormatException(string.Join(Environment.NewLine, treeParsed.ParserMessages.Select(m => m.Location + ": " + m.Message)));
            // Single throws when the root has no child or more than one, so each grammar must wrap
            // exactly one expression under its root.
            var treeReduced = treeParsed.Root.ChildNodes.Single();

            // The factory picks a node parser from the tree node, and Parse recurses through the
            // rest of the tree to build the model.
            var resolvedNode = _factory.Resolve(treeReduced);
            return resolvedNode.Parse();
        }
    }
}
