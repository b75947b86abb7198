using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser;
using VELMELIN.RTK.Validation.RuleParser.Irony;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Xunit;

namespace VELMELIN.Tests.Validation
{
    /// <summary>
    /// 095 as the WPF validation results read it (123 ValidationResult): the result's context and
    /// scope are parsed into variable nodes that pick the cells to highlight.
    /// </summary>
    public class RuleParserTests
    {
        private static readonly IParser Parser = new IronyParser();

        [Fact]
        public void Context_and_scope_parse_into_the_variables_the_program_reads()
        {
            var context = Parser.Parse("{t:S.02.01.01, x:c0010}=\"123\"", null, null, null, null).Formula;
            Assert.Equal(Definition.Equal, context.Definition);
            var variable = Assert.IsAssignableFrom<IVariableNode>(context.Children.First());
            Assert.Equal("S.02.01.01", variable.Table);
            var address = Assert.Single(variable.Address);
            Assert.Equal(HeaderOrientation.COLUMNS, address.Orientation);
            Assert.Equal("c0010", address.ToString());
            Assert.Equal("123", Assert.IsAssignableFrom<IValueNode>(context.Children.Last()).ToString().Trim('"'));

            var scope = Parser.Parse(null, null, null, "scope({t:S.02.01.01, y:r0010, x:c0010})", null).Scope;
            var scoped = Assert.IsAssignableFrom<IVariableNode>(Assert.Single(scope.Children));
            Assert.Equal(new[] { HeaderOrientation.ROWS, HeaderOrientation.COLUMNS }, scoped.Address.Select(a => a.Orientation).OrderByDescending(o => o));
            // Equal variables are one key in the program's context dictionary.
            Assert.Equal(variable, Parser.Parse("{t:S.02.01.01,x:c0010}=\"1\"", null, null, null, null).Formula.Children.First());
            // Spaces after the colons, as the parser's own example writes them, are not part of the table.
            Assert.Equal("S.02.01.01", Assert.IsAssignableFrom<IVariableNode>(Parser.Parse("{t: S.02.01.01, x: c0010}=\"1\"", null, null, null, null).Formula.Children.First()).Table);
        }

        [Theory]
        [InlineData("{t:S.02.01.01, y:r0010, x:c0010} = {t:S.02.01.01, y:r0020, x:c0010} + {t:S.02.01.01, y:r0030, x:c0010}", Definition.Equal)]
        // the checks compare the node's kind under another name of the same kind
        [InlineData("matches({t:S.06.02.01, x:c0040}, \"^ISIN/\")", Definition.Matches)]
        [InlineData("IsInClosedRange({t:S.01.01.01, x:c0010}, 0, 1)", Definition.IsInClosedRange)]
        [InlineData("CheckFI({t:S.02.01.01}) and not(IsNull({t:S.02.01.01, y:r0010, x:c0010}))", Definition.And)]
        // aggregates without an upper argument count, ExDimVal with a variable
        [InlineData("sum({t:S.02.01.01, y:(r0010-r0030), x:c0010}) >= 0", Definition.GreaterEqual)]
        [InlineData("ExDimVal({t:S.06.02.01, x:c0040}, \"s2c_dim:LA\") != [s2c_LA:x1]", Definition.NOT_EQUAL)]
        public void Rules_parse(string rule, Definition root)
        {
            Assert.Equal(root, Parser.Parse(rule, null, null, null, null).Formula.Definition);
        }

        [Theory]
        [InlineData("{t:S.02.01.01, r:r0010} = 1")] // illegal prefix
        [InlineData("{t:S.02.01.01, x:c0010} = ")] // incomplete
        [InlineData("matches({t:S.06.02.01, x:c0040}, 1)")] // the pattern must be a string
        public void Malformed_rules_are_rejected(string rule)
        {
            Assert.ThrowsAny<Exception>(() => Parser.Parse(rule, null, null, null, null));
        }
    }
}
