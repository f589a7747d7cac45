// Stand-in for iText 7's layout Document (iText is not served): adds paragraphs to the
// PdfDocument's MigraDocCore content, which breaks them into lines and pages.
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout.Element;

namespace iText.Layout
{
	public class Document : IDisposable
	{
		private readonly PdfDocument _pdf;
		private PdfFont? _font;

		public Document(PdfDocument pdfDoc)
		{
			_pdf = pdfDoc;
		}

		/// <summary>The font of the elements added after this call.</summary>
		public Document SetFont(PdfFont font)
		{
			_font = font;
			_pdf.Unicode = font.Unicode;
			_pdf.SetDefaultFont(font.FamilyName);
			return this;
		}

		public Document Add(Paragraph element)
		{
			element.AddTo(_pdf.Section, _font);
			return this;
		}

		/// <summary>Closes the PdfDocument, which writes the file.</summary>
		public void Dispose()
		{
			_pdf.Close();
		}
	}
}
