/*
 * Enumerates the kinds of node the rule grammar distinguishes: comparison operators, logical
 * connectives, conditionals, constants, names, arithmetic operators, brackets and a set of named
 * functions. Each IGrammarNode reports one of these values to identify what it represents.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.IronyGrammar.BaseGrammar.Abstract
{
    public enum GrammarNodeType
    {
        /// <summary>
        /// Members take implicit integer values in declaration order starting at zero, so Equal is
        /// 0 and inserting a member shifts every later value.
        /// </summary>
        Equal,
        NotEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual,

        Or,
        And,

        IfThen,
        IfThenElse,

        NumericConstant,
        StringConstant,

        QName,
        Variable,

        Add,
        Subtract,
        Multiply,
        Divide,

        Brackets,

        CheckFI,
        NaN,
        Filter,
        IsAnyCellReportedNonTerminal,

        StringTyDimVal,
        BoolTyDimVal,
        NumericTyDimVal,


        IsinChecksum,

        LeiChecksum,

        ExDimVal,
        IsNull,
        Not,
        Abs,
        Max,
        Min,
        Sum,
        Scope,

        Matches,

        Exp,

        StringLength,
        Substring,

        AccountingStandard,
        ReportingLevel,

        EndOfYearBeforeReport,

        IsInClosedRange,
        IsInOpenRange,

        Count,

        ReportDate,
        ReportCurrency,
        ReportYear,

        CreateDate,

        GetLabel,

        Map,
        GroupConcat,
        GroupConcatDistinct,
        CurrentDate
    }
}
