// Stand-in for the ScrapySharp package, which the registry here does not serve.
// CssSelect turns a simple CSS selector (type or *, #id, .class, [attr], [attr=value],
// compounds of these, descendant and child combinators) into an XPath for HtmlAgilityPack.
namespace ScrapySharp.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using HtmlAgilityPack;

    public static class CssSelectExtensions
    {
        private const string Token = @"(\s*>\s*)|(\s+)|([\w-]+|\*)|#([\w-]+)|\.([\w-]+)|\[([\w-]+)(?:=(?:""([^""]*)""|'([^']*)'|([^\]]*)))?\]";

        public static IEnumerable<HtmlNode> CssSelect(this HtmlNode node, string expression)
        {
            var xpath = ".";
            var axis = "//";

            foreach (Match m in Regex.Matches(expression.Trim(), Token))
            {
                var g = m.Groups;

                if (g[1].Success || g[2].Success)
                {
                    axis = g[1].Success ? "/" : "//";
                    continue;
                }

                if (axis != null)
                {
                    xpath += axis + (g[3].Success ? g[3].Value.ToLower() : "*");
                    axis = null;
                }

                if (g[4].Success)
                    xpath += "[@id='" + g[4].Value + "']";
                else if (g[5].Success)
                    xpath += "[contains(concat(' ', normalize-space(@class), ' '), ' " + g[5].Value + " ')]";
                else if (g[6].Success && (g[7].Success || g[8].Success || g[9].Success))
                    xpath += "[@" + g[6].Value + "='" + g[7].Value + g[8].Value + g[9].Value + "']";
                else if (g[6].Success)
                    xpath += "[@" + g[6].Value + "]";
            }

            return node.SelectNodes(xpath) ?? Enumerable.Empty<HtmlNode>();
        }
    }
}
