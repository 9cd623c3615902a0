/*
 * Wraps HtmlAgilityPack and ScrapySharp queries so that lookups never return null. A missing
 * single result becomes a placeholder node, and a missing multiple result becomes an empty
 * sequence. IsNullNode recognises the placeholder by its element name, and the text getters,
 * selectors and exist_ checks test for it before using a node. Callers can therefore chain calls
 * such as node.css_single(a).css_single(b).GetText() and get an empty string when a step finds
 * nothing.
 */
namespace bstparse
{
    using System.Collections.Generic;
    using System.Linq;
    using HtmlAgilityPack;
    using ScrapySharp.Extensions;


    //0表示默认顺序索引
    public enum ENodeIndex
    {
        /// <summary>
        /// e_NodeIndex1 to e_NodeIndex9 have the values 1 to 9, and css_single uses them directly
        /// as zero-based positions, so e_NodeIndex1 picks the second match.
        /// </summary>
        e_NodeIndexFirst, e_NodeIndex1, e_NodeIndex2, e_NodeIndex3, e_NodeIndex4, e_NodeIndex5, e_NodeIndex6, e_NodeIndex7, e_NodeIndex8, e_NodeIndex9, e_NodeIndexLast = 9999
    }


    public static class SelectorExtensions
    {
        /// <summary>
        /// For the placeholder node this returns an empty string rather than the placeholder's own
        /// text, so a failed lookup reads as blank text.
        /// </summary>
        public static string GetInnerText(this HtmlNode node)
        {
            if (IsNullNode(node))
                return string.Empty;
            else
                return node.InnerText;
        }
        public static string GetText(this HtmlNode node)
        {
            return GetInnerText(node);
        }

        public static string GetInnerHtml(this HtmlNode node)
        {
            if (IsNullNode(node))
                return string.Empty;
            else
                return node.InnerHtml;
        }

        public static string GetOuterHtml(this HtmlNode node)
        {
            if (IsNullNode(node))
                return string.Empty;
            else
                return node.OuterHtml;
        }

        /// <summary>
        /// Unlike the other readers, this does not test for the placeholder. A node without the
        /// attribute yields an empty string, so an empty value and an absent attribute look the
        /// same to callers.
        /// </summary>
        public static string GetAttribute(this HtmlNode node, string strAttrName)
        {
            var attr_val = string.Empty;

            if (node.Attributes.Contains(strAttrName))
            {
                attr_val = node.Attributes[strAttrName].Value;
            }

            return attr_val;
        }

        /// <summary>
        /// SelectNodes returns null when nothing matches. That case and a placeholder input both
        /// become an empty collection, which callers can enumerate without a null check.
        /// </summary>
        public static IEnumerable<HtmlNode> xpath_multi(this HtmlNode node, string xpath)
        {
            if (IsNullNode(node))
                return new HtmlNodeCollection(null);

            var tmp = node.SelectNodes(xpath);

            return tmp == null ? new HtmlNodeCollection(null) : tmp;
        }

        /// <summary>
        /// When the XPath finds nothing, this returns the placeholder built from &lt;NULL/&gt;, so
        /// the result can be passed straight to the other extensions here.
        /// </summary>
        public static HtmlNode xpath_single(this HtmlNode node, string xpath)
        {
            var tmp = node.SelectSingleNode(xpath);

            return tmp == null ? HtmlNode.CreateNode("<NULL/>") : tmp;
        }

        public static IEnumerable<HtmlNode> css_multi(this HtmlNode node, string css)
        {
            if (IsNullNode(node))
                return new HtmlNodeCollection(null);

            return node.CssSelect(css);
        }

        public static HtmlNode css_single(this HtmlNode node, string css)
        {
            var tmp = node.CssSelect(css);

            if (tmp.Count() == 0)
                return HtmlNode.CreateNode("<NULL/>");

            return tmp.First();
        }

        /// <summary>
        /// Picks one match by position. First and Last map to the two ends, and the numbered
        /// members index the match list directly. With three matches, e_NodeIndex2 returns the
        /// third match, while e_NodeIndex5 fails the bounds check and returns the placeholder. If
        /// nothing matches, the placeholder is returned before the switch.
        /// </summary>
        public static HtmlNode css_single(this HtmlNode node, string css, ENodeIndex eNodeIndex)
        {
            var tmp = node.CssSelect(css);

            if (tmp.Count() == 0)
                return HtmlNode.CreateNode("<NULL/>");


            switch (eNodeIndex)
            {
                case ENodeIndex.e_NodeIndexFirst: return tmp.First();
                case ENodeIndex.e_NodeIndexLast: return tmp.Last();
                default:
                    {
                        int sel_index = (int)eNodeIndex;

                        if (sel_index < tmp.Count())
                            return tmp.ToList()[sel_index];
                        else return HtmlNode.CreateNode("<NULL/>");
                    }
            }
        }

        /// <summary>
        /// Appends only real nodes and drops placeholders. When the target list is null, it does
        /// nothing.
        /// </summary>
        public static void Update(this List<HtmlNode> node_lst, HtmlNodeCollection tmp_node_coll)
        {
            if (node_lst == null)
                return;

            foreach (var node in tmp_node_coll)
            {
                if (node.IsTrue())
                    node_lst.Add(node);
            }
        }

        public static void Update(this List<HtmlNode> node_lst, List<HtmlNode> tmp_node_lst)
        {
            if (node_lst == null)
                return;

            foreach (var node in tmp_node_lst)
            {
                if (node.IsTrue()) node_lst.Add(node);
            }
        }

        /// <summary>
        /// HtmlAgilityPack reports element names in lower case, so the placeholder created from
        /// &lt;NULL/&gt; by the selectors is seen here under the name null.
        /// </summary>
        public static bool IsNullNode(this HtmlNode node)
        {
            if (node.Name == "null")
                return true;
            else return false;
        }

        public static bool IsTrue(this HtmlNode node)
        {
            return !IsNullNode(node);
        }

        public static bool IsFalse(this HtmlNode node)
        {
            return IsNullNode(node);
        }

        /// <summary>
        /// A non-null SelectNodes result means at least one node matched, because the library
        /// returns null rather than an empty collection when nothing matches.
        /// </summary>
        public static bool exist_xpath(this HtmlNode node, string xpath)
        {
            if (node.IsNullNode())
                return false;

            var ret = node.SelectNodes(xpath);

            if (ret == null)
                return false;

            return true;
        }

        /// <summary>
        /// CssSelect yields a sequence, so emptiness is detected with Count.
        /// </summary>
        public static bool exist_css(this HtmlNode node, string css)
        {
            if (node.IsNullNode())
                return false;

            var ret = node.CssSelect(css);

            if (ret == null || ret.Count() == 0)
                return false;

            return true;
        }

        public static bool exist_attr(this HtmlNode node, string attr)
        {
            if (node.IsNullNode())
                return false;

            if (node.Attributes.Contains(attr))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Keeps every match that carries attr_name, in selection order. When attr_val passes
        /// IS_PLACEHOLD, having the attribute is enough. Otherwise its value must equal attr_val
        /// exactly, with case-sensitive string equality.
        /// </summary>
        public static List<HtmlNode> css_multi_filter_by_attr(this HtmlNode node, string css, string attr_name, string attr_val = "$$$$$")
        {
            var ret_list = new List<HtmlNode>();

            if (IsNullNode(node))
                return ret_list;

            var list = node.CssSelect(css);

            foreach (HtmlNode item in list)
            {
                bool bret = false;

                if (item.exist_attr(attr_name))
                {
                    if (attr_val.IS_PLACEHOLD())
                    {
                        bret = true;
                    }
                    else
                    {
                        if (item.GetAttribute(attr_name) == attr_val)
                        {
                            bret = true;
                        }
                    }
                }
                if (bret)
                    ret_list.Add(item);
            }

            return ret_list;
        }

        /// <summary>
        /// Applies the same test as css_multi_filter_by_attr but stops at the first passing match.
        /// If the input is the placeholder or no match passes, it returns Scrapy.CreateNullNode().
        /// </summary>
        public static HtmlNode css_single_filter_by_attr(this HtmlNode node, string css, string attr_name, string attr_val = "$$$$$")
        {
            if (IsNullNode(node))
                return Scrapy.CreateNullNode();

            var list = node.CssSelect(css);

            foreach (HtmlNode item in list)
            {
                bool bret = false;

                if (item.exist_attr(attr_name))
                {
                    if (attr_val.IS_PLACEHOLD())
                    {
                        bret = true;
                    }
                    else
                    {
                        if (item.GetAttribute(attr_name) == attr_val)
                        {
                            bret = true;
                        }
                    }
                }
                if (bret)
                    return item;
            }

            return Scrapy.CreateNullNode();
        }

        /// <summary>
        /// The pattern is tested against each match's whole outer HTML, so it can hit the tag name,
        /// the attributes or the inner content.
        /// </summary>
        public static List<HtmlNode> css_multi_filter_by_re(this HtmlNode node, string css, string re_str)
        {
            var ret_list = new List<HtmlNode>();

            if (IsNullNode(node))
                return ret_list;

            var list = node.CssSelect(css);

            foreach (HtmlNode item in list)
            {
                var item_node_html = item.GetOuterHtml();

                // Matches whose outer HTML fails the string IsTrue check are skipped before the
                // regex runs.
                if (!item_node_html.IsTrue())
                    continue;

                if (bstcs.Util.RegexEx.IsMatched(item_node_html, re_str))
                {
                    ret_list.Add(item);
                }
            }

            return ret_list;
        }

        /// <summary>
        /// Returns the first match whose outer HTML satisfies the pattern. Unlike the multi
        /// version, it runs the regex without the IsTrue pre-check.
        /// </summary>
        public static HtmlNode css_single_filter_by_re(this HtmlNode node, string css, string re_str)
        {
            if (IsNullNode(node))
                return Scrapy.CreateNullNode();

            var list = node.CssSelect(css);

            foreach (HtmlNode item in list)
            {
                var item_node_html = item.GetOuterHtml();

                if (bstcs.Util.RegexEx.IsMatched(item_node_html, re_str))
                {
                    return item;
                }
            }

            return Scrapy.CreateNullNode();
        }

        /// <summary>
        /// Reduces the single attribute filter to a yes/no answer by testing its result with
        /// IsFalse, so the answer relies on IsNullNode recognising the node from
        /// Scrapy.CreateNullNode.
        /// </summary>
        public static bool exist_css_single_filter_by_attr(this HtmlNode node, string css, string attr_name, string attr_val = "$$$$$")
        {
            if ((css_single_filter_by_attr(node, css, attr_name, attr_val)).IsFalse())
                return false;

            return true;
        }

        /// <summary>
        /// Gives the same yes/no reduction for the regex filter.
        /// </summary>
        public static bool exist_css_single_filter_by_re(this HtmlNode node, string css, string re_str)
        {
            if ((css_single_filter_by_re(node, css, re_str).IsFalse()))
                return false;

            return true;
        }
    }
}
