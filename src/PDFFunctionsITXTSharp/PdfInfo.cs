/*
 * Opens a document by its extension and reports its page count, its metadata and whether it holds
 * text. A .pdf path goes through an iTextSharp PdfReader and a .tif path through TiffFile, and
 * opening one kind closes any handle of the other, so a new object keeps at most one of pdfReader
 * and tiffFile. openedPath is set only after a PDF reader opened, and TryOpenPdf and ContainText
 * both rely on that. The properties read whichever handle is live and fall back to 0 or an empty
 * string, and Dispose closes both.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using itextSharp = iTextSharp.text;
using itextPdf = iTextSharp.text.pdf;

namespace PDFFunctionsITXTSharp
{
    //informacje o pliku pdf
    internal class PdfInfo : IDisposable
    {
        //priwatne pola wskaźników do klas silnika
        private iTextSharp.text.Document pdfDoc;
        private iTextSharp.text.pdf.PdfReader pdfReader;
        private TiffFile tiffFile;

        //sprawdza czy plik ma rozszerzenie .pdf
        private bool IsPdf(string filePath)
        {
            // Path.GetExtension keeps the leading dot, so the dot is trimmed and the case lowered:
            // "A.PDF" gives "pdf" and matches, while "a.pdfx" does not.
            string extFile = Path.GetExtension(filePath).ToLower().Trim(new char[] { '.' });
            if (extFile == "pdf") return true;
            return false;
        }

        //sprawdza czy plik ma rozszerzenie .tif
        private bool IsTif(string filePath)
        {
            // Only the exact three letters "tif" match after lowering, so a ".tiff" file is
            // treated as neither kind.
            string extFile = Path.GetExtension(filePath).ToLower().Trim(new char[] { '.' });
            if (extFile == "tif") return true;
            return false;
        }


        /// <summary>
        /// Holds the path only for a PDF whose reader opened. It stays empty for TIFF input, for
        /// unknown extensions and for failed PDFs, so an empty value means no PDF is available.
        /// </summary>
        internal string openedPath = "";
        //prywatny konstruktor otwiera plik pdf lub tif
        private PdfInfo(string filePath)
        {
            openedPath = "";//napewno jezeli wystapi blad otwierania to sciezka bedzie pusta

            // The extension alone picks the engine and the content is not inspected here. A path
            // matching neither extension leaves every handle null, so every property returns its
            // empty value.
            if (IsPdf(filePath))
            {
                OpenPdf(OpenReader(filePath));
                if (pdfReader != null)
                {
                    openedPath = filePath;//napewno jezeli wystapi blad otwierania to sciezka bedzie pusta
                }
            }
            else if (IsTif(filePath))
            {
                OpenTif(filePath);
            }
        }
        public static PdfInfo Open(string filePath)
        {
            return new PdfInfo(filePath);
        }

        //otwiera plik pdf
        private static iTextSharp.text.pdf.PdfReader OpenReader(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            // Any exception from the PdfReader constructor, such as a missing or unreadable file,
            // is swallowed and null is returned; the constructor reads null as failure.
            itextPdf.PdfReader r = null;
            try
            {
                r = new itextPdf.PdfReader(filePath);
            }
            catch
            { }
            return r;
        }

        /// <summary>
        /// Builds a full PdfInfo only to test openedPath, so a TIFF or any other non-PDF path
        /// returns false even when it opens.
        /// </summary>
        public static bool TryOpenPdf(string filePath) 
        {
            PdfInfo temp = new PdfInfo(filePath);
            if (temp.openedPath.Length == 0) return false;
            return true;
        }
        //przypisanie klasy otwiera plik pdf
        private void OpenPdf(iTextSharp.text.pdf.PdfReader r)
        {
            // Drops any TIFF handle first so that only one engine is active.
            if (tiffFile != null) { tiffFile.Close(); tiffFile = null; }
            try
            {
                pdfReader = r;
            }
            catch
            {
                pdfReader = null;
            }
        }

        //przypisanie klasy otwiera plik tif
        private void OpenTif(string tifPath)
        {
            // Closes the PDF handles before loading the TIFF, so PageCount cannot report a PDF
            // count for this object.
            if (pdfReader != null) { pdfReader.Close(); pdfReader = null; }
            if (pdfDoc != null) { pdfDoc.Close(); pdfDoc = null; }

            tiffFile = new TiffFile();
            // TiffFile.Open returns false for a missing, empty or non-TIFF file. The half-built
            // object is then dropped, so a null tiffFile means no TIFF is loaded.
            if (tiffFile.Open(tifPath) == false)
            {
                tiffFile.Dispose();
                tiffFile = null;
            }
        }

        //IDisposable, zamyka pdfa i tiffa, wywolywane w using
        public void Dispose()
        {
            // Errors while closing are swallowed so that Dispose in a using block does not throw.
            // After a successful close both handles are null, so a second Dispose does nothing.
            try
            {
                if (pdfReader != null)
                {
                    this.pdfReader.Close();
                }
                pdfReader = null;

                if (this.tiffFile != null)
                {
                    this.tiffFile.Close();
                    this.tiffFile = null;
                }
            }
            catch
            { }
        }

        //zwraca liczbe stron w pliku pdf lub tif
        public int PageCount
        {
            get
            {
                // The PDF reader is checked first, a TIFF gives its parsed IFD count, and neither
                // gives 0.
                if (pdfReader != null) return pdfReader.NumberOfPages;

                if (tiffFile != null) return tiffFile.PagesCount;

                return 0;
            }
        }
        internal string GetInfo(iTextSharp.text.pdf.PdfReader r, string key)
        {
            try
            {
                // Looks up the document Info dictionary by exact key. A missing key, or any
                // exception while reading it, yields an empty string rather than null.
                if (r.Info.ContainsKey(key))
                    return (string)r.Info[key];
                return "";
            }
            catch
            {
                return "";
            }
        }


        public string Title
        {
            get
            {
                // Metadata is read only from PDFs, so for a TIFF this and the other info
                // properties return an empty string.
                if (pdfReader != null)
                    return GetInfo(pdfReader, "Title");
                return "";
            }
        }

        public string Subject
        {
            get
            {
                if (pdfReader != null)
                    return GetInfo(pdfReader, "Subject");
                return "";
            }
        }

        public string Author
        {
            get
            {
                if (pdfReader != null)
                    return GetInfo(pdfReader, "Author");
                return "";
            }
        }

        public string Producer
        {
            get
            {
                if (pdfReader != null)
                    return GetInfo(pdfReader, "Producer");
                return "";
            }
        }

        public string Creator
        {
            get
            {
                if (pdfReader != null)
                    return GetInfo(pdfReader, "Creator");
                return "";
            }
        }

        //sprawdza czy pdf zawiera tekst
        public bool ContainText()
        {
            // Text is searched in a second reader opened on openedPath. For TIFFs and failed opens
            // that path is empty, so there is nothing to reopen.
            if (pdfReader == null && pdfDoc == null) return false;
            if (openedPath.Length == 0) return false;

          
            try
            {
                // A separate PdfLL reader parses the file again and is disposed on leaving the
                // block. The first page whose simplified content is non-blank ends the search with
                // true.
                using (PdfLL.PdfReader reader = new PdfLL.PdfReader(openedPath))
                {
                    PdfLL.PdfPage[] pages = reader.GetPages();
                    if (pages != null)
                    {
                        foreach (PdfLL.PdfPage page in pages)
                        {
                            string text = "";
                            if (page.Contents != null)
                            {
                               
                                // Runs of spaces and tabs collapse, so a page whose content is
                                // only whitespace trims to empty and does not count as text.
                                text = SimplifyText(page.Contents.ExtractText(PdfLL.DecodeOptions.Default));
                                
                                text=text.Trim();
                                if (text.Length > 0)
                                    return true;
                            }

                        }
                    }
                }
            }
            catch
            { }

            // Reaching this line means no page had text, pages was null or the reader threw; each
            // of these cases reports false.
            return false;

           
        }

        /// <summary>
        /// Splits the raw text on spaces and tabs, drops the empty pieces and joins the rest with
        /// single spaces: two spaces, "a", two tabs, "b" gives "a b". Newlines are not separators,
        /// so they stay inside the pieces.
        /// </summary>
        internal  string SimplifyText(PdfLL.ExtractedContent ec)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
                List<string> textList = new List<string>(ec.RawText.ToString().Split(new char[] {'\t',' '}, StringSplitOptions.RemoveEmptyEntries));
                textList.ForEach(x => result.Append(x + " "));
            return result.ToString().Trim();
        }
    }
}
