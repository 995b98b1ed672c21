using System;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;

// Mono may fail to load iTextSharp when two tests first call it at once ("Method has zero rva"), so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PDFFilter.Tests
{
    // Test files made at run time: PDFs written with iTextSharp, and a small uncompressed TIFF.
    static class Samples
    {
        internal static string NewFolder()
        {
            // A GUID-named folder for each call keeps tests from sharing files.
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
                    // Permissions 0 grant nothing. A reader must supply "user" to open the file.
                    writer.SetEncryption(Encoding.ASCII.GetBytes("user"), Encoding.ASCII.GetBytes("owner"), 0, PdfWriter.STRENGTH128BITS);
                }
                // iTextSharp accepts document metadata only before Open.
                doc.AddTitle("Sample");
                doc.AddAuthor("Tester");
                doc.AddCreator(creator);
                doc.Open();
                writer.Info.Put(PdfName.Producer, new PdfString(producer));
                for (int i = 0; i < pages; i++)
                {
                    // Open starts the first page, so only the later pages need NewPage.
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

        // uncompressed TIFF in either byte order: a page holds an ImageDescription and one 1x1 strip whose offset and length are SHORTs
        internal static void Tiff(string path, int pages, bool bigEndian = false)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                Action<uint, int> put = (value, size) =>
                {
                    // BitConverter returns bytes in the host's order. On a little-endian host,
                    // reversing the low size bytes gives big-endian order.
                    byte[] b = BitConverter.GetBytes(value);
                    if (bigEndian)
                    {
                        Array.Reverse(b, 0, size);
                    }
                    w.Write(b, 0, size);
                };
                w.Write(Encoding.ASCII.GetBytes(bigEndian ? "MM" : "II"));
                put(42, 2);
                put(8, 4);
                // Each page takes 86 bytes: an IFD of 2 + 6×12 + 4 = 78 bytes, then "Sample\0" at
                // ifd+78, then the strip byte at ifd+85. For the first page that is IFD 8, text
                // 86, strip 93 and next IFD 94.
                for (uint p = 0, ifd = 8; p < pages; p++, ifd += 86)
                {
                    // The strip offset is stored as a SHORT, so it works only while ifd + 85 stays
                    // below 65536.
                    uint[,] entries = { { 0x100, 3, 1, 1 }, { 0x101, 3, 1, 1 }, { 0x106, 3, 1, 1 }, { 0x10E, 2, 7, ifd + 78 }, { 0x111, 3, 1, ifd + 85 }, { 0x117, 3, 1, 1 } };
                    put(6, 2);
                    for (int e = 0; e < 6; e++)
                    {
                        put(entries[e, 0], 2);
                        put(entries[e, 1], 2);
                        put(entries[e, 2], 4);
                        // A SHORT fills the first 2 bytes of the 4-byte value field and is padded
                        // with 2 zeros. The ASCII offset uses all 4 bytes.
                        put(entries[e, 3], entries[e, 1] == 3 ? 2 : 4);
                        put(0, entries[e, 1] == 3 ? 2 : 0);
                    }
                    // An offset of 0 ends the IFD chain.
                    put(p + 1 < pages ? ifd + 86 : 0u, 4);
                    w.Write(Encoding.ASCII.GetBytes("Sample\0"));
                    w.Write((byte)0xAB);
                }
            }
        }
    }
}
