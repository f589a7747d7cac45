// Stand-in for iText 7's TextAlignment (iText is not served): the alignments the reports use.
namespace iText.Layout.Properties
{
	public enum TextAlignment
	{
		CENTER = 1,
		JUSTIFIED = 3,
	}
}
