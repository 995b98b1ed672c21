using System;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDFFilter.Tests
{
    // Test files made at run time: PDFs written with iTextSharp, and a small uncompressed TIFF.
    static class Samples
    {
        internal static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "pdffilter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        // text null draws a rectangle only, so the page holds no text
        internal static void Pdf(string path, string text, string creator, string producer, int pages = 1, bool encrypted = false)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                Document doc = new Document();
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                if (encrypted)
                {
                    writer.SetEncryption(Encoding.ASCII.GetBytes("user"), Encoding.ASCII.GetBytes("owner"), 0, PdfWriter.STRENGTH128BITS);
                }
                doc.AddTitle("Sample");
                doc.AddAuthor("Tester");
                doc.AddCreator(creator);
                doc.Open();
                writer.Info.Put(PdfName.Producer, new PdfString(producer));
                for (int i = 0; i < pages; i++)
                {
                    if (i > 0)
                    {
                        doc.NewPage();
                    }
                    if (text != null)
                    {
                        doc.Add(new Paragraph(text));
                    }
                    else
                    {
                        writer.DirectContent.Rectangle(100, 100, 200, 200);
                        writer.DirectContent.Stroke();
                    }
                }
                doc.Close();
            }
        }

        // little-endian TIFF, one 1x1 strip a page
        internal static void Tiff(string path, int pages)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
                w.Write(8u);
                for (uint p = 0, ifd = 8; p < pages; p++, ifd += 70)
                {
                    uint[,] entries = { { 0x100, 3, 1 }, { 0x101, 3, 1 }, { 0x106, 3, 1 }, { 0x111, 4, ifd + 66 }, { 0x117, 4, 1 } };
                    w.Write((ushort)5);
                    for (int e = 0; e < 5; e++)
                    {
                        w.Write((ushort)entries[e, 0]);
                        w.Write((ushort)entries[e, 1]);
                        w.Write(1u);
                        w.Write(entries[e, 2]);
                    }
                    w.Write(p + 1 < pages ? ifd + 70 : 0u);
                    w.Write(0u);
                }
            }
        }
    }
}
