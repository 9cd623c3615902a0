/*
 * xUnit tests that check the bstparse selector extensions against one fixed page. They cover
 * reading text and HTML, XPath and CSS selection with an index choice, existence checks, attribute
 * and regex filters, merging with Update, and how the null node from a failed lookup behaves.
 */
namespace bstparse.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using HtmlAgilityPack;
    using Xunit;

    public class SelectorExtensionsTests
    {
        /// <summary>
        /// The page has three li items, the first with two classes, and two links; the first link
        /// sits in a p and holds a nested b, so its text and inner HTML differ.
        /// </summary>
        private const string Page = "<div id='m'><ul><li class='x y'>one</li><li>two</li><li class='x'>three</li></ul>"
            + "<p><a href='/a' title='first'>A <b>bold</b></a></p><a href='/b'>B</a></div>";

        /// <summary>
        /// Parsed once when the class is first used and shared by every test.
        /// </summary>
        private static readonly HtmlNode Root = Load();

        private static HtmlNode Load()
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(Page);
            return doc.DocumentNode;
        }

        /// <summary>
        /// Joins node texts with commas, giving "" for an empty sequence, so results compare as
        /// plain strings.
        /// </summary>
        private static string Texts(IEnumerable<HtmlNode> nodes)
        {
            return string.Join(",", nodes.Select(n => n.GetText()));
        }

        [Fact]
        public void ReadsNode()
        {
            var a = Root.css_single("p a");
            Assert.Equal("A bold", a.GetText());
            Assert.Equal("A <b>bold</b>", a.GetInnerHtml());
            Assert.Equal("<a href='/a' title='first'>A <b>bold</b></a>", a.GetOuterHtml());
            Assert.Equal("first", a.GetAttribute("title"));
            // A missing attribute is expected to read as an empty string, not null.
            Assert.Equal("", a.GetAttribute("rel"));
        }

        [Fact]
        public void SelectsByXPath()
        {
            Assert.Equal("one,two,three", Texts(Root.xpath_multi("//li")));
            Assert.Equal("B", Root.xpath_single("//a[@href='/b']").GetText());
        }

        [Fact]
        public void SelectsByCss()
        {
            // The first item also matches li.x, since its class list "x y" holds x as a separate
            // word.
            Assert.Equal("one,three", Texts(Root.css_multi("#m > ul > li.x")));
            Assert.Equal("one", Root.css_single("div li.x").GetText());
            // No span exists, so the expected result is the null node rather than a C# null.
            Assert.True(Root.css_single("span").IsNullNode());
        }

        /// <summary>
        /// With three li items, e_NodeIndex1 picks the second and e_NodeIndexLast the third, while
        /// e_NodeIndex3 lies past the end and, like a missing tag, gives empty text.
        /// </summary>
        [Theory]
        [InlineData("li", ENodeIndex.e_NodeIndexFirst, "one")]
        [InlineData("li", ENodeIndex.e_NodeIndex1, "two")]
        [InlineData("li", ENodeIndex.e_NodeIndexLast, "three")]
        [InlineData("li", ENodeIndex.e_NodeIndex3, "")]
        [InlineData("span", ENodeIndex.e_NodeIndexFirst, "")]
        public void SelectsByCssIndex(string css, ENodeIndex index, string text)
        {
            Assert.Equal(text, Root.css_single(css, index).GetText());
        }

        [Fact]
        public void TestsExistence()
        {
            Assert.True(Root.exist_xpath("//p/a"));
            Assert.False(Root.exist_xpath("//span"));
            Assert.True(Root.exist_css("p > a[href]"));
            // Each li sits under ul, not directly under div, so the child combinator finds
            // nothing.
            Assert.False(Root.exist_css("div > li"));
            Assert.True(Root.css_single("a").exist_attr("title"));
        }

        /// <summary>
        /// The value "$$$$$" is expected to accept any value: both links have href, none has rel.
        /// </summary>
        [Theory]
        [InlineData("href", "$$$$$", "A bold,B")]
        [InlineData("href", "/b", "B")]
        [InlineData("href", "/c", "")]
        [InlineData("rel", "$$$$$", "")]
        public void FiltersByAttr(string name, string value, string texts)
        {
            Assert.Equal(texts, Texts(Root.css_multi_filter_by_attr("a", name, value)));
            // Splitting the expected list gives its first text, or "" when empty, so the single
            // form must return the first hit of the multi form.
            Assert.Equal(texts.Split(',')[0], Root.css_single_filter_by_attr("a", name, value).GetText());
            Assert.Equal(texts != "", Root.exist_css_single_filter_by_attr("a", name, value));
        }

        [Theory]
        [InlineData("t[wh]", "two,three")]
        [InlineData("zzz", "")]
        public void FiltersByRegex(string re, string texts)
        {
            Assert.Equal(texts, Texts(Root.css_multi_filter_by_re("li", re)));
            Assert.Equal(texts.Split(',')[0], Root.css_single_filter_by_re("li", re).GetText());
            Assert.Equal(texts != "", Root.exist_css_single_filter_by_re("li", re));
        }

        [Fact]
        public void UpdateDropsNullNodes()
        {
            var miss = Root.css_single("span");
            var coll = Root.SelectNodes("//li");
            // Adding the null node to the collection checks that Update also drops it from an
            // HtmlNodeCollection source.
            coll.Add(miss);
            var list = new List<HtmlNode>();
            list.Update(coll);
            list.Update(new List<HtmlNode> { miss, Root.css_single("a") });
            // The two Update calls append in order and skip both null nodes, leaving four texts.
            Assert.Equal("one,two,three,A bold", Texts(list));
        }

        [Fact]
        public void TellsNullNode()
        {
            var miss = Root.css_single("span");
            var li = Root.css_single("li");
            // IsTrue and IsFalse are expected to be opposites that follow IsNullNode.
            Assert.True(miss.IsNullNode() && miss.IsFalse() && !miss.IsTrue());
            Assert.True(!li.IsNullNode() && !li.IsFalse() && li.IsTrue());
        }

        [Fact]
        public void NullNodeGivesEmptyResults()
        {
            // Reads on the null node should give empty strings, and queries from it empty results,
            // the null node, or false.
            var miss = Root.xpath_single("//span");
            Assert.Equal("", miss.GetText() + miss.GetInnerHtml() + miss.GetOuterHtml() + miss.GetAttribute("href"));
            Assert.Empty(miss.xpath_multi("//li"));
            Assert.Empty(miss.css_multi("li"));
            Assert.Empty(miss.css_multi_filter_by_attr("li", "class"));
            Assert.Empty(miss.css_multi_filter_by_re("li", "."));
            Assert.True(miss.css_single("li").IsNullNode());
            Assert.True(miss.css_single_filter_by_attr("li", "class").IsNullNode());
            Assert.True(miss.css_single_filter_by_re("li", ".").IsNullNode());
            Assert.False(miss.exist_xpath("//li") || miss.exist_css("li") || miss.exist_attr("href"));
        }
    }
}
