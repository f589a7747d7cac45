/*
 * Parses an HTML string with HtmlAgilityPack and returns the text content of the whole document,
 * with the tags removed.
 */
using HtmlAgilityPack;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public static class H_HtmlWork
    {
        public static string GetTextByHtml(string Html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(Html);
            string Text = document.DocumentNode.InnerText;
            return Text;
        }
    }
}
