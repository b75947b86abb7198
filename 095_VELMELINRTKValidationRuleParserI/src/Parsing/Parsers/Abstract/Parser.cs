/*
 * Common base of the node parsers: each instance keeps the parse-tree node it converts and its own
 * ParserFactory for resolving child nodes, along with checks that throw ArgumentException when a
 * built model node has the wrong definition or is not value- or boolean-typed.
 */
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Factory;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract
{
	internal abstract class Parser
	{
		protected ParserFactory _factory;
		protected ParseTreeNode node;


		public Parser(ParseTreeNode node)
		{
			_factory = new ParserFactory();
			this.node = node;
		}

		protected void AssureCorrectDefinition(INode node, Definition def, string placement)
		{
			if(node.Definition != def) throw new
				ArgumentException($"{placement} of wrong type! Expected {def}, got {node.Definition}.");
		}

		protected IValueNode AssureValueDefinition(INode node, string placement)
		{
			// The check and the returned cast use the same as-conversion, so a node that passes
			// comes back typed.
			if (node as IValueNode == null) throw new
				ArgumentException($"{placement} of wrong type! Expected value, got bool.");
			return node as IValueNode;
		}

		protected IBooleanNode AssureBoolDefinition(INode node, string placement)
		{
			if (node as IBooleanNode == null) throw new
				ArgumentException($"{placement} of wrong type! Expected bool, got value.");
			return node as IBooleanNode;
		}
	}
}
