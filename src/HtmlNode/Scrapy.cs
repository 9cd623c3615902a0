/*
 * Parses the markup <NULL/> into a new standalone node on each call.
 */
namespace bstparse
{
    using HtmlAgilityPack;

    public static class Scrapy
    {
        public static HtmlNode CreateNullNode()
        {
            return HtmlNode.CreateNode("<NULL/>");
        }
    }
}
