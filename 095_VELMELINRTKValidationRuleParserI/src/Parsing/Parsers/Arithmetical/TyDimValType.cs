/*
 * Declares three value kinds, BOOL, NUMERIC and STRING, visible only inside this assembly.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    enum TyDimValType
    {
        BOOL,
        NUMERIC,
        STRING
    }
}
