/*
 * Converts an HTML string into a WPF FlowDocument using HtmlAgilityPack. ConvertHtmlToFlowDocument
 * parses the decoded text, picks the body element or the whole document, and passes each top-level
 * child to ProcessNode. ProcessNode turns headings, paragraphs, lists and divs into blocks and
 * wraps anything else in a paragraph. ProcessInlines recursively turns an element's children into
 * Runs, LineBreaks and nested Bold, Italic, Underline, Span or Hyperlink inlines. Block elements
 * nested below the top level are therefore flattened into inline content and do not become blocks
 * of their own.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using EVRINO.Belsatix.HtmlRenderControl.Consts;

namespace EVRINO.Belsatix.HtmlRenderControl.Render
{
    /// <summary>
    /// Holds no fields, so one instance can convert any number of documents in turn.
    /// </summary>
    internal class RenderHtml
    {
        public FlowDocument ConvertHtmlToFlowDocument(string html)
        {
            FlowDocument flowDocument = new FlowDocument();
            HtmlDocument htmlDocument = new HtmlDocument();

            // These are the base font and size for every block; headings override the size.
            flowDocument.FontFamily = new FontFamily("Roboto");
            flowDocument.FontSize = 14;

            // The HTML is entity-decoded before parsing, so text such as &lt;b&gt; becomes a real
            // element, and a literal "<" in text can start a tag.
            htmlDocument.LoadHtml(WebUtility.HtmlDecode(html));

            // HTML fragments without a body element fall back to the document root, so their
            // top-level nodes still render.
            HtmlNode bodyNode = htmlDocument.DocumentNode.SelectSingleNode(Consts.Consts.Body) ?? htmlDocument.DocumentNode;

            foreach (HtmlNode node in bodyNode.ChildNodes)
            {
                // Top-level text and comment nodes reach the default branch; whitespace-only text
                // and comments produce no inlines and so add no paragraph.
                ProcessNode(node, flowDocument.Blocks);
            }

            return flowDocument;
        }

        private void ProcessNode(HtmlNode node, BlockCollection blocks)
        {
            switch (node.Name.ToLower())
            {
                case Consts.Consts.H1:
                case Consts.Consts.H2:
                case Consts.Consts.H3:
                case Consts.Consts.H4:
                case Consts.Consts.H5:
                case Consts.Consts.H6:
                    Paragraph heading = new Paragraph();
                    // The digit after "h" sets the size: h1 gives 20 - 2 = 18, h3 gives 14, and h6
                    // gives 8, which is smaller than the base font of 14.
                    int headingLevel = int.Parse(node.Name.Substring(1));

                    heading.FontSize = 20 - (headingLevel * 2);
                    heading.FontWeight = FontWeights.Bold;
                    heading.Inlines.AddRange(ProcessInlines(node));
                    blocks.Add(heading);
                    break;

                case Consts.Consts.P:
                    Paragraph paragraph = new Paragraph();

                    paragraph.Inlines.AddRange(ProcessInlines(node));
                    blocks.Add(paragraph);
                    break;

                case Consts.Consts.Ul:
                case Consts.Consts.Ol:
                    List list = new List();

                    if (node.Name == "ul")
                    {
                        list.MarkerStyle = TextMarkerStyle.Disc;
                    }
                    else
                    {
                        list.MarkerStyle = TextMarkerStyle.Decimal;
                    }

                    // The relative XPath "li" selects only direct li children; the null check
                    // covers the case where none match, and an empty list is still added.
                    HtmlNodeCollection listItems = node.SelectNodes(Consts.Consts.Li);

                    if (listItems is not null)
                    {
                        foreach (HtmlNode liNode in listItems)
                        {
                            ListItem listItem = new ListItem();
                            Paragraph listParagraph = new Paragraph();

                            // A list nested inside an li is flattened by ProcessInlines, so its
                            // items' text joins the parent item's paragraph.
                            listParagraph.Inlines.AddRange(ProcessInlines(liNode));
                            listItem.Blocks.Add(listParagraph);

                            list.ListItems.Add(listItem);
                        }
                    }

                    blocks.Add(list);
                    break;

                case Consts.Consts.Div:
                    Paragraph divParagraph = new Paragraph();

                    divParagraph.Inlines.AddRange(ProcessInlines(node));

                    // Empty divs are dropped, whereas p and heading elements are added even when
                    // they have no content.
                    if (divParagraph.Inlines.Count > 0)
                    {
                        blocks.Add(divParagraph);
                    }

                    break;

                default:
                    Paragraph defaultParagraph = new Paragraph();

                    defaultParagraph.Inlines.AddRange(ProcessInlines(node));

                    if (defaultParagraph.Inlines.Count > 0)
                    {
                        blocks.Add(defaultParagraph);
                    }
                    break;
            }
        }

        private IEnumerable<Inline> ProcessInlines(HtmlNode node)
        {
            List<Inline> inlines = new List<Inline>();

            // Only the text node that ProcessNode's default branch passes in takes this path; for
            // element nodes the loop below handles the content.
            if (node.NodeType == HtmlNodeType.Text)
            {
                string text = node.InnerText;

                if (!string.IsNullOrWhiteSpace(text))
                {
                    inlines.AddRange(ProcessTextWithLineBreaks(text));
                }
            }


            foreach (HtmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == HtmlNodeType.Text)
                {
                    string text = childNode.InnerText;

                    // Whitespace-only text between tags produces no inline at all.
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        inlines.AddRange(ProcessTextWithLineBreaks(text));
                    }

                    continue;
                }

                switch (childNode.Name.ToLower())
                {
                    case Consts.Consts.Strong:
                    case Consts.Consts.B:
                        Bold boldSpan = new Bold();

                        boldSpan.Inlines.AddRange(ProcessInlines(childNode));
                        inlines.Add(boldSpan);
                        break;
                    case Consts.Consts.Em:
                    case Consts.Consts.I:
                        Italic italic = new Italic();

                        italic.Inlines.AddRange(ProcessInlines(childNode));
                        inlines.Add(italic);
                        break;
                    case Consts.Consts.U:
                        Underline underline = new Underline();

                        underline.Inlines.AddRange(ProcessInlines(childNode));
                        inlines.Add(underline);
                        break;
                    case Consts.Consts.Span:
                        Span span = new Span();
                        // The empty-string default keeps the Contains check below working when the
                        // span has no style attribute.
                        string style = childNode.GetAttributeValue(Consts.Consts.Style, string.Empty);

                        // Substring matching means a style such as "background-color: red" also
                        // counts as a color and colors the text red.
                        if (style.Contains(Consts.Consts.Color))
                        {
                            Color color = ParseColor(style);

                            span.Foreground = new SolidColorBrush(color);
                        }

                        span.Inlines.AddRange(ProcessInlines(childNode));
                        inlines.Add(span);
                        break;
                    case Consts.Consts.A:
                        Hyperlink hyperlink = new Hyperlink();

                        // A malformed href makes the Uri constructor throw, which aborts the whole
                        // conversion; the control catches that and shows its error paragraph.
                        hyperlink.NavigateUri = new Uri(childNode.GetAttributeValue(Consts.Consts.Href, string.Empty),
                            UriKind.RelativeOrAbsolute);
                        hyperlink.Inlines.AddRange(ProcessInlines(childNode));
                        inlines.Add(hyperlink);
                        break;
                    case Consts.Consts.Br:
                        inlines.Add(new LineBreak());
                        break;
                    default:
                        // Unrecognized elements, including nested p, div and li, add their content
                        // without any formatting of their own.
                        inlines.AddRange(ProcessInlines(childNode));
                        break;
                }
            }

            return inlines;
        }

        private IEnumerable<Inline> ProcessTextWithLineBreaks(string text)
        {
            List<Inline> inlines = new List<Inline>();

            if (string.IsNullOrEmpty(text))
            {
                return inlines;
            }

            // Split tries the separators in array order at each position, so "\r\n" counts as one
            // break, not two. The two-character backslash sequences and double quotes also act as
            // separators and are removed from the text.
            string[] delimeters = { "\r\n", "\n", "\r", "\\r\\n", "\\r", "\\n", "\"" };
            string[] lines = text.Split(delimeters, StringSplitOptions.None);

            for (int i = 0; i < lines.Length; i++)
            {
                // The condition holds for any non-empty segment, so whitespace-only segments still
                // become Runs; empty segments between adjacent separators add no Run.
                if (!string.IsNullOrWhiteSpace(lines[i]) || !string.IsNullOrEmpty(lines[i]))
                {
                    inlines.Add(new Run(lines[i]));
                }

                // A LineBreak follows every segment except the last, so each separator becomes one
                // break: "a\n\nb" yields a, break, break, b.
                if (i < lines.Length - 1)
                {
                    inlines.Add(new LineBreak());
                }
            }

            return inlines;
        }

        private Color ParseColor(string style)
        {
            // The words are tested in the order red, blue, green, and the first substring hit
            // wins. For example, "color: darkgreen" gives green, while "color: #ff0000" contains
            // none of them and falls through to black.
            if (style.Contains(Consts.Consts.Red))
            {
                return Colors.Red;
            }

            if (style.Contains(Consts.Consts.Blue))
            {
                return Colors.Blue;
            }

            if (style.Contains(Consts.Consts.Green))
            {
                return Colors.Green;
            }

            return Colors.Black;
        }
    }
}
