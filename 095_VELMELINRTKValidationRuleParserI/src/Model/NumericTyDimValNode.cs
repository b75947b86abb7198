/*
 * Marks a typed-dimension value read by its qualified name as numeric, building on the shared
 * TyDimValNode base.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class NumericTyDimValNode : TyDimValNode, INumericNode
    {
        public NumericTyDimValNode(IStringNode qname) : base(qname)
        {

        }

        public override Definition Definition => Definition.NumericTyDimVal;

        public override string ToString()
        {
            // The qualified-name node prints itself inside the wrapper, e.g. NumericTyDimVal("x").
            return $"NumericTyDimVal({QName.ToString()})";
        }
    }
}
