// Stand-in for iText 7's PdfFontFactory (iText is not served): reads the TrueType file and hands
// it to PdfSharpCore, which embeds it when the document is written.
using System.Collections.Concurrent;
using PdfSharpCore.Fonts;

namespace iText.Kernel.Font
{
	public static class PdfFontFactory
	{
		/// <summary>
		/// "Identity-H" embeds the font with Unicode glyph ids (any script); other encodings
		/// write single-byte ANSI text.
		/// </summary>
		public static PdfFont CreateFont(string path, string encoding)
		{
			string name = Path.GetFullPath(path);
			FileFontResolver.Fonts[name] = File.ReadAllBytes(name);
			return new PdfFont(name, encoding == "Identity-H");
		}

		static PdfFontFactory()
		{
			GlobalFontSettings.FontResolver = new FileFontResolver(GlobalFontSettings.FontResolver);
		}

		/// <summary>Font files read by CreateFont by their path; other names go to the resolver that was set before.</summary>
		private class FileFontResolver : IFontResolver
		{
			internal static readonly ConcurrentDictionary<string, byte[]> Fonts = new();
			private readonly IFontResolver _previous;

			public FileFontResolver(IFontResolver previous) { _previous = previous; }

			public string DefaultFontName => _previous.DefaultFontName;

			public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
			{
				return Fonts.ContainsKey(familyName)
					? new FontResolverInfo(familyName)
					: _previous.ResolveTypeface(familyName, isBold, isItalic);
			}

			public byte[] GetFont(string faceName)
			{
				return Fonts.TryGetValue(faceName, out byte[]? data) ? data : _previous.GetFont(faceName);
			}
		}
	}
}
