// Stand-in for iText 7's PdfFont (iText is not served): a TrueType font file registered with
// PdfSharpCore's font resolver under its full path.
namespace iText.Kernel.Font
{
	public class PdfFont
	{
		internal string FamilyName { get; }
		internal bool Unicode { get; }

		internal PdfFont(string familyName, bool unicode)
		{
			FamilyName = familyName;
			Unicode = unicode;
		}
	}
}
