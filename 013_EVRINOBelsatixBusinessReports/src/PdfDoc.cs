/*
 * Collects report text as queued paragraphs and writes them all to a PDF file in one pass. The
 * constructor picks a system TrueType font, the Add methods queue centered or justified
 * paragraphs, and Save applies that font to the whole document, logging any error and returning
 * false.
 */
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Business_Reports
{
	public class PdfDoc
	{
		/// <summary>
		/// Default sizes are read when a paragraph is queued, so changing them later leaves
		/// paragraphs already queued unchanged.
		/// </summary>
		public int HeaderFontSize { get; set; } = 12;
		public int TextFontSize { get; set; } = 12;


		private List<Paragraph> paragraphs;
		private PdfFont Font;
		private string fontPath;
		public PdfDoc()
		{
			paragraphs = new List<Paragraph>();

			string winFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts");
			fontPath = Path.Combine(winFolder, "times.ttf");

			// If times.ttf is absent from the Windows Fonts folder, arial.ttf is used instead.
			if (!File.Exists(fontPath))
			{
				fontPath = Path.Combine(winFolder, "arial.ttf");

			}
			// Identity-H is the Unicode horizontal encoding, needed for Cyrillic and other
			// non-Latin text.
			Font = PdfFontFactory.CreateFont(fontPath, "Identity-H");
		}


		public void AddHeader(string Content, int? FontSize = null)
		{
			if (FontSize != null)
			{
				paragraphs.Add(new Paragraph(Content)
				.SetTextAlignment(TextAlignment.CENTER)
				.SetFontSize((int)FontSize));

				return;
			}
			paragraphs.Add(new Paragraph(Content)
				.SetTextAlignment(TextAlignment.CENTER)
				.SetFontSize(HeaderFontSize));
		}

		public void AddParagraph(string Content, int? FontSize = null)
		{
			if (FontSize != null)
			{
				paragraphs.Add(new Paragraph(Content)
				.SetTextAlignment(TextAlignment.JUSTIFIED)
				.SetFontSize((int)FontSize));
				return;
			}
			paragraphs.Add(new Paragraph(Content)
				.SetTextAlignment(TextAlignment.JUSTIFIED)
				.SetFontSize(TextFontSize));
		}

		public bool Save(string Path)
		{
			try
			{
				// A fresh font object is created on each save because an iText font is bound to
				// the document that first uses it.
				Font = PdfFontFactory.CreateFont(fontPath, "Identity-H");

				using (PdfWriter writer = new PdfWriter(Path))
				{
					using (PdfDocument pdf = new PdfDocument(writer))
					{
						using (Document document = new Document(pdf))
						{
							document.SetFont(Font);

							foreach (Paragraph p in paragraphs)
							{
								document.Add(p);
							}

						}
					}
				}
			}
			catch (IOException e)
			{
				_log.LogError(e, "Ошибка записи в файл.");
				return false;
			}
			catch (Exception ex)
			{
				_log.LogError(ex, "Ошибка работы с pdf отчетом.");
				return false;
			}
			// True is returned only after the writer, document and layout have all been closed
			// without an exception.
			return true;
		}

		private static readonly ILogger _log = AppLog.CreateLogger<PdfDoc>();
	}
}
