/*
 * Loads a small HTML fragment and prints what the bstparse selector extensions return for it. It
 * covers attribute reads, XPath and CSS selection, picking by index, existence checks, attribute
 * and regex filters, and collecting found nodes with Update.
 */
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using bstparse;
    using HtmlAgilityPack;

    class Program
    {
        static void Main()
        {
            var doc = new HtmlDocument();
            doc.LoadHtml("<div id='m'><ul><li class='x'>one</li><li>two</li><li class='x'>three</li></ul>"
                + "<a href='/a' title='first'>A</a><a href='/b'>B</a></div>");
            var root = doc.DocumentNode;

            Console.WriteLine("GetAttribute: " + root.css_single("a").GetAttribute("href"));
            Console.WriteLine("xpath_multi: " + root.xpath_multi("//li").Count());
            Console.WriteLine("css_single last: " + root.css_single("li", ENodeIndex.e_NodeIndexLast).GetText());
            Console.WriteLine("exist_css: " + root.exist_css("#m > ul > li.x"));
            Console.WriteLine("css_single_filter_by_attr: " + root.css_single_filter_by_attr("a", "title").GetText());
            // The pattern t[wh] fits the texts "two" and "three" but not "one".
            Console.WriteLine("css_multi_filter_by_re: " + root.css_multi_filter_by_re("li", "t[wh]").Count);

            var miss = root.xpath_single("//span");
            var found = new List<HtmlNode>();
            // The tests expect Update to skip the null node that a failed lookup such as //span
            // yields, so only the li.x match is added here.
            found.Update(new List<HtmlNode> { root.css_single("li.x"), miss });
            Console.WriteLine("Update: " + found.Count);
            Console.WriteLine("miss: " + miss.Name + ", IsNullNode " + miss.IsNullNode());
        }
    }
}
