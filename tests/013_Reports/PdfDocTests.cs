using EVRINO.Belsatix.Business_Reports;
using UglyToad.PdfPig;

namespace EVRINO.Belsatix.Tests.Reports;

public class PdfDocTests
{
    // PdfDoc takes times.ttf from the Windows font folder; on Linux that folder is "Fonts" under the
    // working folder, so the metric twin of Times New Roman from Debian's fonts-liberation goes there.
    static PdfDocTests()
    {
        string fonts = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts");
        string times = Path.Combine(fonts, "times.ttf");
        if (!File.Exists(times))
        {
            Directory.CreateDirectory(Path.GetFullPath(fonts));
            File.Copy("/usr/share/fonts/truetype/liberation/LiberationSerif-Regular.ttf", times, true);
        }
    }

    private static string Para(int i) =>
        $"Абзац {i}: диагностика мусорных файлов выявила {i * 7} файлов; Cleaning found {i * 3} duplicate files " +
        "in the temporary folders, и программа предлагает удалить их, чтобы освободить место на диске.";

    [Fact]
    public void Save_writes_a_centred_header_and_paragraphs_with_the_text_readable()
    {
        string file = Path.Combine(Path.GetTempPath(), $"pdfdoc-{Guid.NewGuid():N}.pdf");
        try
        {
            var doc = new PdfDoc();
            doc.AddHeader("Отчет по диагностике ПК", 16);
            for (int i = 1; i <= 30; i++)
                doc.AddParagraph(Para(i));

            Assert.True(doc.Save(file));

            byte[] bytes = File.ReadAllBytes(file);
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));

            using var pdf = PdfDocument.Open(file);
            var pages = pdf.GetPages().ToList();
            string Words(int n) => string.Join(" ", pages[n].GetWords().Select(w => w.Text));
            string all = string.Join(" ", pages.Select((_, n) => Words(n)));

            Assert.StartsWith("Отчет по диагностике ПК " + Para(1), Words(0));
            Assert.EndsWith(Para(30), all);
            for (int i = 2; i < 30; i++)
                Assert.Contains(Para(i), all);

            var header = pages[0].Letters.Where(l => l.PointSize > 14).ToList();
            Assert.Equal("ОтчетподиагностикеПК", string.Concat(header.Where(l => l.Value != " ").Select(l => l.Value)));
            double left = header.Min(l => l.BoundingBox.Left), right = header.Max(l => l.BoundingBox.Right);
            Assert.InRange(left + right - pages[0].Width, -3, 3);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void Save_returns_false_when_the_file_cannot_be_written()
    {
        var doc = new PdfDoc();
        doc.AddParagraph("Отчет");

        Assert.False(doc.Save(Path.Combine(Path.GetTempPath(), $"no-dir-{Guid.NewGuid():N}", "report.pdf")));
    }
}
