/*
 * Base for function parsers that collects a function node's arguments from its children,
 * flattening every non-grammar intermediate node, and checks that the number of arguments found
 * lies within given bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract
{
	internal class FunctionParser : Parser
	{
		public FunctionParser(ParseTreeNode node) : base(node)
		{
		}

		protected IEnumerable<ParseTreeNode> GetArguments(ParseTreeNode functionNode)
		{
			return GetArguments(functionNode.ChildNodes);
		}

		/// <summary>
		/// A grammar-term child is taken whole without looking into its own children, so a nested
		/// function call counts as a single argument.
		/// </summary>
		private IEnumerable<ParseTreeNode> GetArguments(IEnumerable<ParseTreeNode> parseTreeNodes)
		{
			var nodes = new List<ParseTreeNode>();

			foreach (var parseTreeNode in parseTreeNodes)
			{
				if (parseTreeNode.Term is IronyGrammar.BaseGrammar.Abstract.IGrammarNode)
				{
					nodes.Add(parseTreeNode);
				}
				else
				{
					// Adds all arguments from generic, noisy "work nodes" in complicated grammars.
					nodes.AddRange(GetArguments(parseTreeNode));
				}
			}

			return nodes;
		}

		protected void EnsureArgCount(ParseTreeNode functionNode, int min, int? max = null)
		{
			var argCount = GetArguments(functionNode).Count();

			if (argCount < min || (max.HasValue && argCount > max.Value))
			{
				var message = "Number of arguments is incorrect, should be ";
				// With no max the bound reads as "over min - 1", e.g. min 2 gives "over 1."; when
				// min equals max only the number is appended.
				if (!max.HasValue) message += $"over {min - 1}.";
				else
				{
					if (min != max.Value) message += $"between {min} and {max}.";
					else message += min.ToString();
				}
				
				throw new ArgumentException(message);
			}
		}
	}
}
