/*
 * Turns Arelle's captured standard output into message objects, one per regex match, kept in
 * output order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VELMELIN.Particles.Arelle.Validator;

internal sealed class ArelleMessageParser
{
    /// <summary>
    /// Type must be "message" or "formula" plus at least one more character; text spans lines until
    /// a newline followed by "[", e.g. "[message:x] Bad\n more\n[info] y" gives "Bad\n more".
    /// </summary>
    private readonly Regex _regex = new(@"\[(?<type>(message|formula)[^\]]+)\] (?<message>(.|(\n(?!\[)))+.)", RegexOptions.Compiled);

    public IEnumerable<IArelleValidationError> GetValidationErrors(string standardOutput)
    {
        List<IArelleValidationError> result = [];

        foreach (Match regexMatch in _regex.Matches(standardOutput))
        {
            result.Add(new ArelleValidationError(regexMatch.Groups["type"].Value, regexMatch.Groups["message"].Value));
        }

        return result;
    }
}
