/*
 * Parses the [T]TyDimVal family of calls, whose result type is fixed by the TyDimValType passed to
 * the constructor. The last argument is a string dimension. With one argument only the dimension
 * is used; with two, the first must parse to a variable, which is copied into a new VariableNode.
 * Each branch then picks a bool, numeric or string node class by _type.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class TyDimValParser : FunctionParser, INodeParser

    {
        /// <summary>
        /// Set once in the constructor and read by both switches in Parse; a value other than BOOL,
        /// NUMERIC or STRING makes Parse throw ArgumentException, but only after the arguments have
        /// been parsed.
        /// </summary>
        private TyDimValType _type;

        public TyDimValParser(TyDimValType type, ParseTreeNode node)
            : base(node)
        {
            _type = type;
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 2);

            var arguments = GetArguments(node);

            int argCount = arguments.Count();

            if (argCount == 1)
            {
                var arg1 = GetDimArgument(arguments.Single());

                switch (_type)
                {
                    case TyDimValType.BOOL:
                        return new BoolTyDimValNode(arg1);
                    case TyDimValType.NUMERIC:
                        return new NumericTyDimValNode(arg1);
                    case TyDimValType.STRING:
                        return new StringTyDimValNode(arg1);
                    default:
                        throw new ArgumentException("TyDimVal type not specified!");
                }  
            }

            // As in ExDimValParser, the dimension is parsed and checked before the variable
            // argument.
            var arg2 = GetDimArgument(arguments.Last());

            INodeParser valueParser = _factory.Resolve(arguments.First());
            INode param1 = valueParser.Parse();

            AssureCorrectDefinition(param1, Definition.VARIABLE, "[T]TyDimVal() argument");

            var parsedVariable = param1 as IVariableNode;
            // Only Table, ReferenceIndicator and DefaultValue are carried over; the last
            // constructor argument is false here, where ExDimValParser passes null.
            var variableNode = new VariableNode(parsedVariable.Table, parsedVariable.ReferenceIndicator, parsedVariable.DefaultValue, false);

            switch (_type)
            {
                case TyDimValType.BOOL:
                    return new BoolTyDimValWithVariableNode(variableNode, arg2);
                case TyDimValType.NUMERIC:
                    return new NumericTyDimValWithVariableNode(variableNode, arg2);
                case TyDimValType.STRING:
                    return new StringTyDimValWithVariableNode(variableNode, arg2);
                default:
                    throw new ArgumentException("TyDimVal type not specified!");
            }               
        }

        private IStringNode GetDimArgument(ParseTreeNode node)
        {
            INodeParser valueParser = _factory.Resolve(node);

            INode param = valueParser.Parse();
            AssureCorrectDefinition(param, Definition.STRING, "[T]TyDimVal() argument");

            return param as IStringNode;
        }
    }
}
