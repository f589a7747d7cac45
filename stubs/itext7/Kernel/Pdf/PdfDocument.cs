// Stand-in for iText 7's PdfDocument (iText is not served): holds the laid-out content as a
// MigraDocCore document (A4, 36 pt margins, as iText's defaults) and renders it with PdfSharpCore
// into the writer's file when closed.
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;

namespace iText.Kernel.Pdf
{
	public class PdfDocument : IDisposable
	{
		internal Section Section { get; }
		internal bool Unicode { get; set; }

		private readonly Document _content = new();
		private readonly PdfWriter _writer;
		private bool _closed;

		public PdfDocument(PdfWriter writer)
		{
			_writer = writer;
			Section = _content.AddSection();
			Section.PageSetup = _content.DefaultPageSetup.Clone();
			Section.PageSetup.PageWidth = Unit.FromMillimeter(210);
			Section.PageSetup.PageHeight = Unit.FromMillimeter(297);
			Section.PageSetup.TopMargin = Section.PageSetup.BottomMargin = Unit.FromPoint(36);
			Section.PageSetup.LeftMargin = Section.PageSetup.RightMargin = Unit.FromPoint(36);
		}

		internal void SetDefaultFont(string familyName)
		{
			_content.Styles[StyleNames.Normal].Font.Name = familyName;
		}

		/// <summary>Lays the content out on pages, writes the PDF and closes the writer; later calls do nothing.</summary>
		public void Close()
		{
			if (_closed)
			{
				return;
			}
			_closed = true;
			try
			{
				PdfDocumentRenderer renderer = new PdfDocumentRenderer(Unicode) { Document = _content };
				renderer.RenderDocument();
				renderer.PdfDocument.Save(_writer.Stream, false);
			}
			finally
			{
				_writer.Dispose();
			}
		}

		public void Dispose()
		{
			Close();
		}
	}
}
