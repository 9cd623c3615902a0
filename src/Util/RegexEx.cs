/*
 * Wraps Regex.IsMatch, testing whether the pattern matches anywhere in the input with default
 * options.
 */
namespace bstcs.Util
{
    using System.Text.RegularExpressions;

    public static class RegexEx
    {
        public static bool IsMatched(string input, string pattern)
        {
            return Regex.IsMatch(input, pattern);
        }
    }
}
