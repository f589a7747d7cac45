// Stand-in for iText 7's PdfWriter (iText is not served): the file the PdfDocument is written to.
namespace iText.Kernel.Pdf
{
	public class PdfWriter : IDisposable
	{
		internal Stream Stream { get; }

		/// <summary>Creates (or truncates) the file at once, as iText does.</summary>
		public PdfWriter(string filename)
		{
			Stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
		}

		public void Dispose()
		{
			Stream.Dispose();
		}
	}
}
