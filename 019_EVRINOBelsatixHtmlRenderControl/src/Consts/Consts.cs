/*
 * Holds the lowercase tag names, attribute names, color words and one XPath query that the
 * HTML-to-FlowDocument converter compares against. The converter's switch statements lowercase
 * each node name before matching it with these constants.
 */
namespace EVRINO.Belsatix.HtmlRenderControl.Consts
{
    internal class Consts
    {
        public const string H1 = "h1";
        public const string H2 = "h2";
        public const string H3 = "h3";
        public const string H4 = "h4";
        public const string H5 = "h5";
        public const string H6 = "h6";
        public const string P = "p";
        public const string Ul = "ul";
        public const string A = "a";
        public const string Ol = "ol";
        public const string Div = "div";
        public const string B = "b";
        public const string Strong = "strong";
        public const string I = "i";
        public const string Em = "em";
        public const string U = "u";
        public const string Span = "span";
        public const string Br = "br";
        /// <summary>
        /// The color words are matched as substrings anywhere in a style attribute, not as parsed
        /// CSS values.
        /// </summary>
        public const string Red = "red";
        public const string Blue = "blue";
        public const string Green = "green";
        /// <summary>
        /// This is an XPath expression, not a tag name: it selects the first body element at any
        /// depth.
        /// </summary>
        public const string Body = "//body";
        public const string Li = "li";
        public const string Style = "style";
        public const string Color = "color";
        public const string Href = "href";
    }
}
