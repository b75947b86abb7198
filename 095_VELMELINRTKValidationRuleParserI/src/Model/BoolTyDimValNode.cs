/*
 * Boolean-typed variant of TyDimValNode: the qname goes to the base constructor, and this class
 * supplies only the BoolTyDimVal definition and the BoolTyDimVal(...) text form.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
	public class BoolTyDimValNode : TyDimValNode, IBooleanNode
	{
		public BoolTyDimValNode(IStringNode qname)
			: base(qname)
		{

		}

		public override Definition Definition
		{
			get { return Definition.BoolTyDimVal; }
		}

		public override string ToString()
		{
			return "BoolTyDimVal(" + QName.ToString() + ")";
		}
		
	}
}
