/*
 * Tests PdfInfo from PDFFunctionsITXTSharp against files written by Samples. It checks the page
 * count and document info of a PDF, the page count of a TIFF in both byte orders, and whether
 * TryOpenPdf accepts plain PDFs and refuses encrypted or broken ones. The TIFF test also reads
 * TiffFile's private page list by reflection. It then round-trips a rational through a TiffEntry,
 * using the II or MM byte-order marker as flags.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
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
                // Title and Author come from the fixed values that Samples.Pdf always writes.
                Assert.Equal("Sample", pi.Title);
                Assert.Equal("Tester", pi.Author);
                Assert.Equal("Writer", pi.Creator);
                Assert.Equal("Press", pi.Producer);
            }
        }

        [Fact]
        public void OpenReadsThePagesOfATiffInEitherByteOrder()
        {
            foreach (bool bigEndian in new[] { false, true })
            {
                string path = Path.Combine(Samples.NewFolder(), "two.tif");
                Samples.Tiff(path, 2, bigEndian);
                using (PdfInfo pi = PdfInfo.Open(path))
                {
                    Assert.Equal(2, pi.PageCount);
                }
                using (TiffFile tiff = new TiffFile())
                {
                    Assert.True(tiff.Open(path));
                    // Index 1 is the second page, reached only by following the first page's
                    // next-IFD offset. This checks the chain and not just the first entry.
                    TiffPage page = ((List<TiffPage>)typeof(TiffFile).GetField("pages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tiff))[1];
                    Assert.Equal(new byte[] { 0xAB }, page.strips[0]);
                    Assert.Equal("Sample", page.Entry(0x10E).GetString());
                }
                byte[] flags = Encoding.ASCII.GetBytes(bigEndian ? "MM" : "II");
                // Eight bytes hold a TIFF rational, a 4-byte numerator followed by a 4-byte
                // denominator.
                TiffEntry resolution = new TiffEntry { multi_values = new byte[8] };
                float dpi = 0;
                // Writes 300 in the byte order the flags name, then reads it back as a float.
                Assert.True(resolution.ModifyMultiValueRational(flags, 300));
                Assert.True(resolution.GetRational(ref dpi, flags));
                Assert.Equal(300f, dpi);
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
            // The encrypted sample has a user password, so it cannot be opened without one.
            Assert.False(PdfInfo.TryOpenPdf(Path.Combine(folder, "locked.pdf")));
            Assert.False(PdfInfo.TryOpenPdf(Path.Combine(folder, "bad.pdf")));
        }
    }
}
