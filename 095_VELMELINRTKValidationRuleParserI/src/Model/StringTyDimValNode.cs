/*
 * Marks a typed-dimension value read by its qualified name as a string, building on the shared
 * TyDimValNode base.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class StringTyDimValNode : TyDimValNode, IStringNode
    {
        public StringTyDimValNode(IStringNode qname) : base(qname)
        {

        }

        public override Definition Definition => Definition.StringTyDimVal;

        public override string ToString()
        {
            // The qualified-name node prints itself inside the wrapper, e.g. StringTyDimVal("x").
            return $"StringTyDimVal({QName.ToString()})";
        }
    }
}
