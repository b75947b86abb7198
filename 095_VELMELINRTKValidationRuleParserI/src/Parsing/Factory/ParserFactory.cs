/*
 * Maps an Irony parse-tree node to the parser object for its grammar construct. When the node's
 * term implements IGrammarNode, its GrammarNodeType selects a concrete parser, and that parser
 * receives the same node. Several operator types share one parser class, and the three TyDimVal
 * types and the two range types share a class that is given an extra type or definition argument.
 * A node whose term is not a grammar node is resolved through its single child. Any other node,
 * and any unmapped type, raises NotImplementedException.
 */
using System;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical;
using Irony.Parsing;
using IronyGrammar = VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar;
using VELMELIN.RTK.Validation.RuleParser.Irony.ParsingParsers.Arithmetical;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Other;
using VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Factory
{
	internal class ParserFactory
	{
		/// <summary>
		/// Returns a parser bound either to this node or to the first grammar-term node reached
		/// through a chain of single-child wrappers; the actual conversion into a model node is
		/// left to the returned INodeParser.
		/// </summary>
		internal INodeParser Resolve(ParseTreeNode node)
		{
			if (node.Term is IGrammarNode opNode)
			{
				switch(opNode.GrammarNodeType)
				{
					//Logical Bi-Value
					case GrammarNodeType.Equal:
					// All six comparison operators share one parser; it receives the node, which
					// is the only place the specific operator is carried.
					case GrammarNodeType.NotEqual:
					case GrammarNodeType.Less:
					case GrammarNodeType.LessOrEqual:
					case GrammarNodeType.Greater:
					case GrammarNodeType.GreaterOrEqual:
						return new BiValueBoolParser(node);
					// Logical Bi-Bool
					case GrammarNodeType.Or:
					// Or and And share one parser in the same way.
					case GrammarNodeType.And:
						return new BiLogicalBoolParser(node);
					// Logic Control Structures
					case GrammarNodeType.IfThen:
						return new IfThenParser(node);
					case GrammarNodeType.IfThenElse:
						return new IfThenElseParser(node);
					//Constants
					case GrammarNodeType.NumericConstant:
						return new NumericParser(node);
					case GrammarNodeType.StringConstant:
						return new StringParser(node);
					case GrammarNodeType.QName:
						return new QNameParser(node);
					case GrammarNodeType.Variable:
						return new VariableParser(node);
					//Arithmetical Bi-Value
					case GrammarNodeType.Add:
					// The four arithmetic operators share BiValueValueParser.
					case GrammarNodeType.Subtract:
					case GrammarNodeType.Multiply:
					case GrammarNodeType.Divide:
						return new BiValueValueParser(node);
					//Non-Node Operators
					case GrammarNodeType.Brackets:
						return new BracketsParser(node);
					//Logical System Functions - Rule-dependent
					case GrammarNodeType.CheckFI:
						return new CheckFIParser(node);
					case GrammarNodeType.Not:
						return new NotParser(node);
					//Arithmetical System Functions - Rule-dependent
					case GrammarNodeType.Max:
						return new MaxParser(node);
					case GrammarNodeType.Min:
						return new MinParser(node);
					case GrammarNodeType.Sum:
						return new SumParser(node);
					case GrammarNodeType.ExDimVal:
						return new ExDimValParser(node);
					case GrammarNodeType.IsAnyCellReportedNonTerminal:
						return new IsAnyCellReportedParser(node);
					case GrammarNodeType.IsNull:
						return new IsNullParser(node);
					case GrammarNodeType.IsinChecksum:
						return new IsinChecksumParser(node);
					case GrammarNodeType.Abs:
						return new AbsParser(node);
					case GrammarNodeType.LeiChecksum:
						return new LeiChecksumParser(node);
					case GrammarNodeType.Filter:
						return new FilterParser(node);
					case GrammarNodeType.Matches:
						return new MatchesParser(node);
					case GrammarNodeType.Scope:
						return new ScopeParser(node);
					// Arithmetical System Functions - Rule-Independent
					case GrammarNodeType.StringTyDimVal:
						// The three typed value functions share TyDimValParser, and the
						// TyDimValType argument is all that tells them apart, e.g. BoolTyDimVal
						// passes BOOL.
						return new TyDimValParser(TyDimValType.STRING, node);
					case GrammarNodeType.BoolTyDimVal:
						return new TyDimValParser(TyDimValType.BOOL, node);
					case GrammarNodeType.NumericTyDimVal:
						return new TyDimValParser(TyDimValType.NUMERIC, node);
					case GrammarNodeType.Exp:
						return new ExpParser(node);
					case GrammarNodeType.StringLength:
						return new StringLengthParser(node);
					case GrammarNodeType.Substring:
						return new SubstringParser(node);
					case GrammarNodeType.AccountingStandard:
						return new AccountingStandardParser(node);
					case GrammarNodeType.ReportingLevel:
						return new ReportingLevelParser(node);
					case GrammarNodeType.EndOfYearBeforeReport:
						return new EndOfYearBeforeReportParser(node);
					case GrammarNodeType.IsInClosedRange:
						// Both range checks share IsInRangeParser; the Definition passed in,
						// closed or open, is what separates them.
						return new IsInRangeParser(node, Definition.IsInClosedRange);
					case GrammarNodeType.IsInOpenRange:
						return new IsInRangeParser(node, Definition.IsInOpenRange);
					case GrammarNodeType.GroupConcat:
						return new GroupConcatParser(node);
					case GrammarNodeType.GroupConcatDistinct:
						return new GroupConcatDistinctParser(node);
					case GrammarNodeType.Count:
						return new CountParser(node);
					case GrammarNodeType.ReportDate:
						return new ReportDateParser(node);
					case GrammarNodeType.ReportCurrency:
						return new ReportCurrencyParser(node);
					case GrammarNodeType.ReportYear:
						return new ReportYearParser(node);
					case GrammarNodeType.CreateDate:
						return new CreateDateParser(node);
					case GrammarNodeType.GetLabel:
						return new GetLabelParser(node);
					case GrammarNodeType.CurrentDate:
						return new CurrentDateParser(node);
					// A GrammarNodeType with no case here fails at resolution, so every new
					// grammar type needs a matching case.
					default:
						throw new NotImplementedException();
				}
			}
			else if (node.ChildNodes.Count == 1)
			{
				// Recursion descends until it reaches a grammar term, e.g. a wrapper around a
				// wrapper around a NumericConstant yields a NumericParser bound to the constant
				// node.
				return Resolve(node.ChildNodes.Single());
			}
			else
			{
				// A non-grammar node with zero or several children cannot be mapped to one parser.
				throw new NotImplementedException();
			}
		}
	}
}
