/*
 * Turns a variable token of the form {key:value, ...} into a VariableNode. The token is split into
 * key/value pairs; t, ri, dv and seq feed the node's constructor, and each x, y or z pair becomes
 * an address oriented as columns, rows or sheets. An address value is read as a ';'-separated
 * enumeration, otherwise as a '-' range, otherwise as a single item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using Parser = VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract.Parser;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
	internal sealed class VariableParser : Parser, INodeParser
	{
		private const string DEFAULT_VALUE_PREFIX = "dv";
		private const string IS_SEQUENCE_PREFIX = "seq";

		private readonly IEnumerable<string> _possiblePrefixes;
		private readonly IEnumerable<string> _addressPrefixes;

		public VariableParser(ParseTreeNode node) : base(node)
		{
			_possiblePrefixes = new[]
			{
				"x",
				"y",
				"z",
				"t",
				"ri",
				DEFAULT_VALUE_PREFIX, // Default value prefix
				IS_SEQUENCE_PREFIX,   // Is sequence prefix
			};

			_addressPrefixes = new[] {"x", "y", "z"};
		}

		public INode Parse()
		{
			var prefixes = ParsePrefixes(node.Token.Text);
			// t is required: if a token has no t entry, the indexer throws KeyNotFoundException.
			var table = prefixes["t"];

			var referenceIndicator = prefixes.ContainsKey("ri") ? prefixes["ri"] : null;
			var defaultValue = prefixes.ContainsKey(DEFAULT_VALUE_PREFIX) ? prefixes[DEFAULT_VALUE_PREFIX] : null;
			// seq must be true or false in any letter case, e.g. seq:TRUE parses; other text makes
			// bool.Parse throw, and a missing seq gives null.
			var isSequence = prefixes.ContainsKey(IS_SEQUENCE_PREFIX) ? bool.Parse(prefixes[IS_SEQUENCE_PREFIX].ToLower()) : (bool?) null;
			var variableNode = new VariableNode(table, referenceIndicator, defaultValue, isSequence);

			foreach (var addressPair in prefixes.Where(p => _addressPrefixes.Contains(p.Key)))
			{
				variableNode.AddAddress(GetAddress(addressPair));
			}

			return variableNode;
		}

		private VariableAddress GetAddress(KeyValuePair<string, string> pair)
		{
			var orientation = GetOrientation(pair.Key);
			var value = pair.Value;

			// Enumeration is checked before range, so "a;b-c" becomes the two items "a" and "b-c",
			// not a range.
			if (value.Contains(';'))
			{
				return new VariableEnumerationAddress(orientation, value.Split(';').Select(c => c.Trim()).ToArray());
			}

			if (value.Contains('-'))
			{
				// Only the first two pieces are used, e.g. "r010-r050" gives the range r010 to
				// r050.
				var splits = value.Split('-');
				return new VariableRangeAddress(orientation, splits[0].Trim(), splits[1].Trim());
			}

			return new VariableSingleAddress(orientation, value.Trim());
		}

		private HeaderOrientation GetOrientation(string key)
		{
			switch (key)
			{
				case "x":
					return HeaderOrientation.COLUMNS;
				case "y":
					return HeaderOrientation.ROWS;
				case "z":
					return HeaderOrientation.SHEETS;
				default:
					throw new NotImplementedException("Variable address element prefix not recognized");
			}
		}

		private Dictionary<string, string> ParsePrefixes(string variable)
		{
			var prefixes = new Dictionary<string, string>();
			variable = variable.Trim('{', '}');

			var addressElements = variable.Split(',');
			foreach (var element in addressElements)
			{
				var split = element.Trim().Split(':');
				var key = split.First();
				// Rejoining on ':' keeps colons inside the value, e.g. "dv:a:b" yields key dv with
				// value "a:b".
				var value = string.Join(":", split.Skip(1)).Trim();

				// A repeated key, such as two x entries, makes Dictionary.Add throw
				// ArgumentException.
				switch (key)
				{
					case DEFAULT_VALUE_PREFIX:
						prefixes.Add(key, value);
						break;
					default:
						// Every value except dv has its parentheses removed, e.g. "y:(r010-r020)"
						// becomes "r010-r020".
						prefixes.Add(key, value.Replace("(", "").Replace(")", ""));
						break;
				}
			}

			if (prefixes.Keys.Any(k => !_possiblePrefixes.Contains(k)))
			{
				throw new FormatException("Variable uses illegal prefix");
			}

			return prefixes;
		}
	}
}
