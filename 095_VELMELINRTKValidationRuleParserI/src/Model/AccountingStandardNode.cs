/*
 * Models the argument-less AccountingStandard() function as a string-typed node that reports its
 * definition and prints as AccountingStandard().
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
	public class AccountingStandardNode: FunctionNode, IStringNode
	{
		public override Definition Definition
		{
			get { return Definition.AccountingStandard; }
		}
	
		public override string ToString()
		{
			return "AccountingStandard()";
		}
	}
}
