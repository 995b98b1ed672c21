/*
 * Loads a whole TIFF file into memory and parses its chain of image file directories into TiffPage
 * objects with their entries and strip bytes. Open reads the bytes, CheckTiff records the
 * byte-order mark in flags and checks the magic 42, and ReadPages follows IFD offsets from header
 * byte 4. It calls ReadPage for each directory until the next offset is 0 or a read fails. Every
 * multi-byte read goes through helpers that seek the shared MemoryStream when its position differs
 * and decode using flags, so flags must be set before any of them run. The stream is closed once
 * parsing ends, and the parsed pages stay in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PDFFunctionsITXTSharp
{
    public class TiffFile: IDisposable
    {
        /// <summary>
        /// Holds bytes 0 and 1 of the file, 'I' 'I' or 'M' 'M'. Decoding looks only at flags[0],
        /// and while it is unset every decoder leaves its output untouched.
        /// </summary>
        private byte[] flags = new byte[2];

        /// <summary>
        /// Working stream over bytesFiles. Open disposes it after parsing but does not set it to
        /// null.
        /// </summary>
        public MemoryStream tiffFile;
        private List<TiffPage> pages = new List<TiffPage>();
        private byte[] bytesFiles;

        #region properties
        /// <summary>
        /// Reports pages only while tiffFile is non-null. After Open it stays set, so the count is
        /// returned; after Dispose or Close it is null and the count reads 0.
        /// </summary>
        public int PagesCount { get { if (tiffFile != null) return pages.Count; else return 0; } }




        #endregion

        #region public

        //otwiera plik tif i wczytuje pamiec
        public bool Open(string path)
        {
            // A second Open on the same instance returns false, even after a failed header check,
            // because Open never clears the stream field.
            if (tiffFile != null) return false;

            //wczytanie pamieci
            if (File.Exists(path) == false)
                return false;

            // The whole file is held in memory, and every IFD and strip offset later indexes into
            // this buffer through the stream.
            bytesFiles = File.ReadAllBytes(path);
            if (bytesFiles == null) return false;
            if (bytesFiles.Length == 0) return false;

            tiffFile = new MemoryStream(bytesFiles);

            //sprawdz czy tif
            if (CheckTiff() == false)
            {
                // A bad header closes the stream and reports failure without parsing anything.
                tiffFile.Close();
                tiffFile.Dispose();
                return false;
            }

            //wczytaj strony i tagi
            ReadPages();

            //zamknij stream
            tiffFile.Close();
            // Parsing is finished, so the stream is released; the field stays set, which
            // PagesCount relies on.
            tiffFile.Dispose();

            return true;
        }
        #endregion
  

        //zczytuje strone, tagi i strips
        private uint ReadPage(uint IFDoffset)
        {
            // The IFD starts with a 2-byte entry count. If that count cannot be read, 0 is
            // returned, which tells ReadPages to stop.
            ushort IFDentryCount = 0;
            if (TiffUInt16((int)IFDoffset, ref IFDentryCount) == false)
                return 0;

            TiffPage output = new TiffPage();

            //dodaj do potrzebnych
            output.neededTags.FillNeeded();

            // Skips the entry count. For an IFD at offset 8 with 10 entries, the entries occupy
            // bytes 10 to 129 and the next-IFD pointer sits at 130.
            IFDoffset += 2;//dwa byty

            //kazdy tag i typ i count i wartosc to 12 bajtow
            for (int i = 0; i < IFDentryCount; i++, IFDoffset += 12)
            {
                uint pos = IFDoffset;
                TiffEntry en = new TiffEntry();
                // A failed read skips only this entry. The for-increment still advances IFDoffset
                // by 12, so the following entries and the next-IFD pointer stay aligned.
                if (TiffUInt16((int)pos, ref en.tag) == false) continue;
                if (TiffUInt16((int)pos + 2, ref en.type) == false) continue;
                if (TiffUInt32((int)pos + 4, ref en.count) == false) continue;
                bool isOffset = false;
                // Decodes the 4-byte value field as an inline value or as an offset, depending on
                // type and count.
                if (TiffObject((int)pos + 8, en.count, en.type, ref en.valOffset.val, ref isOffset) == false) continue;

                uint offset = 0;
                // For offset entries this is the file position of the data; for inline values it
                // is the value itself converted to uint.
                en.valOffset.ValUInt32(ref offset);

                if (isOffset == true)
                {
                    // Copies count items of the type's size from that offset; for example, type 3
                    // with count 4 reads 8 bytes into multi_values.
                    if (TiffBytes((int)offset, ref en.multi_values, en.count, en.type) == false) continue;
                }

                // Only entries whose reads all succeeded are kept, and they stay in file order.
                output.entries.Add(en);

            }
            // The page is added before its strips are read, so a page whose strip read fails still
            // counts.
            pages.Add(output);

            //odczytaj paski, wymagane tagi juz są wczytane
            ReadStrips(output);

            //odczytaj nastepny 
            uint nextIFD = 0;
            // The 4-byte next-IFD offset follows the last entry. A 0 there, or a failed read, ends
            // the walk.
            if (TiffUInt32((int)IFDoffset, ref nextIFD) == false)
                return 0;

            return nextIFD;
        }

        //odczytuje strips tworzy byty
        private bool ReadStrips(TiffPage page)
        {
            // 0x111 is StripOffsets and 0x117 is StripByteCounts, as named in NeededTags. A page
            // without offsets gets no strips.
            TiffEntry enOffset = page.Entry(0x111);
            if (enOffset == null) return false;
            // With several strips the offsets are read from multi_values, which must hold more
            // than one byte.
            if (enOffset.count > 1 && enOffset.multi_values.Length <= 1) return false;

            TiffEntry enLength = page.Entry(0x117);

            if (enOffset.count > 1)//wiele pasków
            {
                
                ushort[] valOffset_u16 = null;
                uint[] valOffset_u32 = null;

                ushort[] valLength_u16  = null;
                uint[] valLength_u32 = null;

                // Offsets may be stored as 16-bit (type 3) or 32-bit (type 4) values. The 16-bit
                // ones are widened so the loop below handles a single array type.
                if (enOffset.type == 3)//u16
                {
                    enOffset.GetUInt16Values(ref valOffset_u16, flags);
                    if (valOffset_u16 != null)
                    {
                        valOffset_u32 = new uint[valOffset_u16.Length];
                        for (int i=0;i<valOffset_u16.Length;i++)
                        {
                            valOffset_u32[i] = valOffset_u16[i];
                        }
                    }
                }
                else if (enOffset.type == 4)//u32
                {
                    enOffset.GetUInt32Values(ref valOffset_u32, flags);
                }
                if (valOffset_u32 == null) return false;
                if (valOffset_u32.Length == 0) return false;

                #region //pobieranie count
                // Byte counts are decoded the same way and may use a different width from the
                // offsets.
                if (enLength.type == 3)//u16
                {
                    enLength.GetUInt16Values(ref valLength_u16, flags);
                    if (valLength_u16 != null)
                    {
                        valLength_u32 = new uint[valLength_u16.Length];
                        for (int i = 0; i < valLength_u16.Length; i++)
                        {
                            valLength_u32[i] = valLength_u16[i];
                        }
                    }
                }
                else if (enLength.type == 4)//u32
                {
                    enLength.GetUInt32Values(ref valLength_u32, flags);
                }
                if (valLength_u32 == null) return false;
                if (valLength_u32.Length == 0) return false;
                #endregion



                // Clears earlier strips so that rereading a page does not append duplicates.
                page.strips.Clear();//usun poprzednio wczytane dane


                //wczytanie danych pocztakowych obydwu pasków
                for (int i = 0; i < valOffset_u32.Length; i++)
                {
                    // Strip i is copied from offset i using byte count i, so the count array must
                    // be at least as long as the offset array. Type 1 makes TiffBytes read exactly
                    // that many bytes, and a strip running past the end of the file is skipped.
                    uint startAdr = valOffset_u32[i];
                    uint length = valLength_u32[i];

                    byte[] stripTab = null;
                    bool ok = TiffBytes((int)startAdr, ref stripTab, length, 1);
                    if (ok)
                    {
                        page.strips.Add(stripTab);
                    }

                }
            }
            else//jedn pasek
            {
                // A single strip has its offset and byte count inline in the two entries' value
                // fields.
                uint startAdr = 0;
                enOffset.valOffset.ValUInt32(ref startAdr);

                uint length = 0;
                enLength.valOffset.ValUInt32(ref length);

                byte[] stripTab=null;
                bool ok = TiffBytes((int)startAdr, ref stripTab, length, 1);
                if (ok)
                {
                    page.strips.Add(stripTab);
                }
            }

            // No strips read means failure, although ReadPage ignores this result.
            if (page.strips.Count == 0) return false;
           

            return true;
        }

        private void ReadPages()
        {
            // Clears pages from any earlier parse and re-reads the header, so flags are set before
            // the IFD walk.
            this.pages.Clear();

            if (CheckTiff() == false) return;

            //odczytuj strony tak dlugo az nie zwroci 0
            
            uint firstIFDoffset = 0;
            // Header bytes 4-7 hold the first IFD offset; a value of 8 places the first IFD right
            // after the 8-byte header.
            if (TiffUInt32(4, ref firstIFDoffset) == false) return;

            uint result = 0;
            // Each ReadPage result becomes the next offset to read, until it returns 0.
            do
            {
                result = ReadPage(firstIFDoffset);
                firstIFDoffset = result;

            } while (result != 0);

        }

        //IDisposable zamyka plik tif wywoływane również w using
        public void Dispose()
        {
            // Sets the stream to null and drops the file buffer, so PagesCount reads 0 afterwards;
            // the parsed pages themselves stay in the list.
            if (tiffFile != null)
            {
                tiffFile.Close();
                tiffFile.Dispose();
                tiffFile = null;
            }

            this.bytesFiles = null;
        }
        // zamyka plik tif, jezeli jest otwarty to zamyka i uwalnia pamieć
        public void Close()
        {
            // Disposes only when a stream field is set. After a successful Open it is set, even
            // though the stream itself is already closed.
            if (tiffFile == null)
            {
                return;
            }
            this.Dispose();
        }


        #region Odczytuje ciąg bajtów
        //odczytuje bajty w zaleznosci od typu i liczby wartosci
        private bool TiffBytes(int pos, ref byte[] bytes, uint count, ushort type)
        {
            uint length = 0;

            // The code sizes types as follows: 1, 2, 6 and 7 take one byte, 3, 8 and 12 two, 4, 9
            // and 11 four, and 5 and 10 eight. A type 5 value with count 2 therefore needs 16
            // bytes. An unknown type gives length 0 and an empty read.
            if (type == 1 || type == 2 || type == 6 || type == 7)
                length = count;

            if (type == 3 || type == 8 || type == 12)
                length = count * 2;

            if (type == 4 || type == 9 || type == 11)
                length = count * 4;

            if (type == 5 || type == 10)
                length = count * 8;

            if (tiffFile.CanRead == false)
            {
                return false;
            }

            // An array supplied by the caller is reused and must hold at least length bytes.
            if (bytes == null)
                bytes = new byte[length];

            // Seeks only when the stream is positioned elsewhere. An offset at or past the end
            // fails, since nothing can be read there.
            if (tiffFile.Position != pos)
            {
                if (pos >= tiffFile.Length) return false;
                tiffFile.Seek(pos, SeekOrigin.Begin);
            }

            // A short read, such as a strip reaching past the end, returns false instead of
            // reporting success.
            if (tiffFile.Read(bytes, 0, (int)length) < length)
            {
                return false;
            }

            return true;

        }

        //odczytuje obiekt w zalezności od typu i count lub dane jako offset gdy count nie wynosi 1 lub wartosc nie miesci sie w polu
        private bool TiffObject(int pos, uint count, ushort type, ref object val, ref bool isOffset)
        {
            // The 4-byte value field is first read as one uint in file order, then narrowed
            // according to type and count.
            byte[] bytes = new byte[4];

            uint val2 = 0;

            if (tiffFile.CanRead == false)
            {
                isOffset = false;
                return false;
            }

            if (tiffFile.Position != pos)
            {
                if (pos >= tiffFile.Length) { isOffset = false; return false; }
                tiffFile.Seek(pos, SeekOrigin.Begin);
            }
            if (tiffFile.Read(bytes, 0, 4) < 4)
            {
                isOffset = false;
                return false;
            }

            if (flags[0] == 'I')
            {
                val2 = bytes[3];
                val2 = (val2 << 8) + bytes[2];
                val2 = (val2 << 8) + bytes[1];
                val2 = (val2 << 8) + bytes[0];
            }
            else if (flags[0] == 'M')
            {

                val2 = bytes[0];
                val2 = (val2 << 8) + bytes[1];
                val2 = (val2 << 8) + bytes[2];
                val2 = (val2 << 8) + bytes[3];
            }

            if (type == 1)
            {
                if (count == 1)
                {
                    // A single byte sits in the first field byte, which is the top byte of the
                    // big-endian uint, hence the shift by 24 under 'M'.
                    val = (Byte)(flags[0] == 'M' ? val2 >> 24 : val2);
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 2 || type == 5 || type == 10)
            {
                // ASCII and both rational types are always treated as offsets here, whatever the
                // count.
                val = (val2);
                isOffset = true;
            }
            else if (type == 3)
            {
                if (count == 1)
                {
                    // Under 'M' a short 1 is stored as 00 01 00 00, reads as 0x00010000 and
                    // becomes 1 after the shift by 16. Under 'I' the cast keeps the low two bytes.
                    val = (UInt16)(flags[0] == 'M' ? val2 >> 16 : val2);
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 4)
            {
                if (count == 1)
                {
                    // A single 32-bit value fills the field exactly, so no shift is needed.
                    val = (val2);
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 6 || type == 7)
            {
                if (count == 1)
                {
                    val = (Char)(flags[0] == 'M' ? val2 >> 24 : val2);
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 8)
            {
                if (count == 1)
                {
                    val = (Int16)(flags[0] == 'M' ? val2 >> 16 : val2);
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;

                }
            }
            else if (type == 9)
            {
                if (count == 1)
                {
                    val = (Int32)val2;
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 11)
            {
                if (count == 1)
                {
                    val = (float)val2;
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            else if (type == 12)
            {
                if (count == 1)
                {
                    val = (Double)val2;
                    isOffset = false;
                }
                else
                {
                    val = (val2);
                    isOffset = true;
                }
            }
            // An unrecognised type leaves val and isOffset untouched and still returns true.
            return true;
        }

        #endregion

        #region różne typy odczytu dla uints, ints i uinst16

        //odczytuje UInt32
        private bool TiffUInt32(int pos, ref UInt32 val)
        {
            // Reads 4 bytes at pos and assembles them according to flags: 08 00 00 00 is 8 under
            // 'I', and 00 00 00 08 is 8 under 'M'.
            byte[] bytes = new byte[4];

            if (tiffFile.CanRead == false)
            {
                return false;
            }

            if (tiffFile.Position != pos)
            {
                if (pos >= tiffFile.Length)
                {
                    return false;
                }
                tiffFile.Seek(pos, SeekOrigin.Begin);
            }
            if (tiffFile.Read(bytes, 0, 4) < 4)
            {
                return false;
            }
                if (flags[0] == 'I')
                {
                    val = bytes[3];
                    val = (val<<8) + bytes[2];
                    val = (val << 8) + bytes[1];
                    val = (val << 8) + bytes[0];
                }
                else if (flags[0] == 'M')
                {

                    val = bytes[0];
                    val = (val<<8) + bytes[1];
                    val = (val<<8) + bytes[2];
                    val = (val<<8) + bytes[3];
                }

            return true;
        }

        /// <summary>
        /// Signed counterpart of TiffUInt16. The shifted sum is cast back to Int16, so in an
        /// unchecked context FF FF gives -1 under either byte order.
        /// </summary>
        private bool TiffInt16(int pos, ref Int16 val)
        {
            byte[] bytes = new byte[2];

            if (tiffFile.CanRead == false)
                return false;

            if (tiffFile.Position != pos)
            {
                if (pos >= tiffFile.Length)
                {
                    return false;
                }

                tiffFile.Seek(pos, SeekOrigin.Begin);
            }
            if (tiffFile.Read(bytes, 0, 2) < 2)
            {
                return false;
            }

                if (flags[0] == 'I')
                {
                    val = bytes[1];
                    val = (Int16)((val << 8) + bytes[0]);
                }
                else if (flags[0] == 'M')
                {
                    val = bytes[0];
                    val = (Int16)((val << 8) + bytes[1]);
                }

            return true;
        }

        /// <summary>
        /// Used for entry counts, tags, types and the header magic. A position at or past the end,
        /// or a short read, returns false with val unchanged.
        /// </summary>
        private bool TiffUInt16(int pos, ref UInt16 val)
        {
            byte[] bytes = new byte[2];

            if (tiffFile.CanRead == false)
                return false;


            if (tiffFile.Position != pos)
            {
                if (pos >= tiffFile.Length)
                {
                    return false;
                }
                tiffFile.Seek(pos, SeekOrigin.Begin);
            }

            if (tiffFile.Read(bytes, 0, 2) < 2)
            {
                return false;
            }

                if (flags[0] == 'I')
                {
                    val = bytes[1];
                    val = (UInt16)((val << 8) + bytes[0]);
                }
                else if (flags[0] == 'M')
                {
                    val = bytes[0];
                    val = (UInt16)((val << 8) + bytes[1]);
                }

            return true;
        }
        #endregion

        #region check tif

        //sprawdza czy plik ma poprawny naglowek tif
        private bool CheckTiff()
        {
            //sprawdza kolejnosc bajtow I I lub M M i liczbe 42
            if (bytesFiles == null)
                return false;
            // Eight bytes are needed to hold the byte order, the magic number and the first IFD
            // offset.
            if (bytesFiles.Length < 8)
                return false;

            // flags are stored before the magic read because TiffUInt16 decodes with them.
            flags[0] = bytesFiles[0];
            flags[1] = bytesFiles[1];

            // Accepts only matching pairs, "II" or "MM"; a mixed pair such as "IM" fails.
            if (!((flags[0] == 'I') && (flags[1] == 'I') || (flags[0] == 'M') && (flags[1] == 'M')))
            {
                return false;
            }

            UInt16 magicNumber = 0;
            if (TiffUInt16(2, ref magicNumber) == false)
                return false;

            // 42 is decoded in the file's own byte order, stored as 2A 00 under 'I' and 00 2A
            // under 'M'.
            if (magicNumber != 42)
            {
                return false;
            }
            return true;
        }

        #endregion
    }

}
