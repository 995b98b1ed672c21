// Stands in for the PdfLL library, which no registry serves: only the members PdfInfo.ContainText calls, reading each page's text with PdfPig.
using System;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace PdfLL
{
    public class PdfReader : IDisposable
    {
        private PdfDocument document;

        public PdfReader(string path)
        {
            document = PdfDocument.Open(path);
        }

        public PdfPage[] GetPages()
        {
            return document.GetPages().Select(p => new PdfPage(p)).ToArray();
        }

        public void Dispose()
        {
            document.Dispose();
        }
    }

    public class PdfPage
    {
        public PdfContents Contents { get; private set; }

        internal PdfPage(Page page)
        {
            Contents = new PdfContents(page);
        }
    }

    public class PdfContents
    {
        private Page page;

        internal PdfContents(Page page)
        {
            this.page = page;
        }

        public ExtractedContent ExtractText(DecodeOptions options)
        {
            return new ExtractedContent(page.Text);
        }
    }

    public class DecodeOptions
    {
        public static readonly DecodeOptions Default = new DecodeOptions();
    }

    public class ExtractedContent
    {
        public string RawText { get; private set; }

        internal ExtractedContent(string rawText)
        {
            RawText = rawText;
        }
    }
}
