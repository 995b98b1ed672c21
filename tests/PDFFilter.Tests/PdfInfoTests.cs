using System.IO;
using PDFFunctionsITXTSharp;
using Xunit;

namespace PDFFilter.Tests
{
    public class PdfInfoTests
    {
        [Fact]
        public void OpenReadsPageCountAndInfoOfAPdf()
        {
            string path = Path.Combine(Samples.NewFolder(), "two.pdf");
            Samples.Pdf(path, "Page", "Writer", "Press", 2);
            using (PdfInfo pi = PdfInfo.Open(path))
            {
                Assert.Equal(2, pi.PageCount);
                Assert.Equal("Sample", pi.Title);
                Assert.Equal("Tester", pi.Author);
                Assert.Equal("Writer", pi.Creator);
                Assert.Equal("Press", pi.Producer);
            }
        }

        [Fact]
        public void OpenCountsThePagesOfATiff()
        {
            string path = Path.Combine(Samples.NewFolder(), "two.tif");
            Samples.Tiff(path, 2);
            using (PdfInfo pi = PdfInfo.Open(path))
            {
                Assert.Equal(2, pi.PageCount);
            }
        }

        [Fact]
        public void TryOpenPdfFailsForEncryptedAndBrokenFiles()
        {
            string folder = Samples.NewFolder();
            Samples.Pdf(Path.Combine(folder, "plain.pdf"), "Open", "A", "B");
            Samples.Pdf(Path.Combine(folder, "locked.pdf"), "Secret", "A", "B", encrypted: true);
            File.WriteAllText(Path.Combine(folder, "bad.pdf"), "not a pdf");
            Assert.True(PdfInfo.TryOpenPdf(Path.Combine(folder, "plain.pdf")));
            Assert.False(PdfInfo.TryOpenPdf(Path.Combine(folder, "locked.pdf")));
            Assert.False(PdfInfo.TryOpenPdf(Path.Combine(folder, "bad.pdf")));
        }
    }
}
