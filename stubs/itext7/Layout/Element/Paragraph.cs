// Stand-in for iText 7's Paragraph (iText is not served): text with its alignment and size,
// turned into a MigraDocCore paragraph with iText's defaults (12 pt, leading 1.35, 4 pt margins).
using iText.Kernel.Font;
using iText.Layout.Properties;
using MigraDocCore.DocumentObjectModel;

namespace iText.Layout.Element
{
	public class Paragraph
	{
		private readonly string _text;
		private TextAlignment? _alignment;
		private float _fontSize = 12;

		public Paragraph(string text)
		{
			_text = text;
		}

		public Paragraph SetTextAlignment(TextAlignment alignment)
		{
			_alignment = alignment;
			return this;
		}

		public Paragraph SetFontSize(float fontSize)
		{
			_fontSize = fontSize;
			return this;
		}

		internal void AddTo(Section section, PdfFont? font)
		{
			MigraDocCore.DocumentObjectModel.Paragraph p = section.AddParagraph();
			if (font != null)
			{
				p.Format.Font.Name = font.FamilyName;
			}
			p.Format.Font.Size = Unit.FromPoint(_fontSize);
			p.Format.LineSpacingRule = LineSpacingRule.Multiple;
			p.Format.LineSpacing = 1.35;
			p.Format.SpaceBefore = p.Format.SpaceAfter = Unit.FromPoint(4);
			p.Format.Alignment = _alignment switch
			{
				TextAlignment.CENTER => ParagraphAlignment.Center,
				TextAlignment.JUSTIFIED => ParagraphAlignment.Justify,
				_ => ParagraphAlignment.Left,
			};

			// As in iText, a line feed in the text starts a new line.
			string[] lines = _text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0)
				{
					p.AddLineBreak();
				}
				if (lines[i].TrimEnd('\r').Length > 0)
				{
					p.AddText(lines[i].TrimEnd('\r'));
				}
			}
		}
	}
}
