/*
 * Models one parsed TIFF page together with the list of tags it is expected to carry. TiffPage
 * keeps the directory entries in file order, the strip byte arrays and its own NeededTags, which
 * FillNeeded fills with twelve requirements in ascending tag order. GetPreviousNeeded and
 * CompleteNeeded rely on that order to insert a default entry for each unmarked requirement ahead
 * of the first existing entry with a higher tag. MyObject boxes a small value and converts it to
 * uint for the readers.
 */
using System;
using System.Collections.Generic;

namespace PDFFunctionsITXTSharp
{
    class TiffPage
    {
        /// <summary>
        /// Kept in the order read from the IFD, so Entry returns the first match for a tag.
        /// </summary>
        public List<TiffEntry> entries = new List<TiffEntry>();
        public List<byte[]> strips = new List<byte[]>();
        public NeededTags neededTags = new NeededTags();

        //uzyteczne znajduje brakujące taki w potrzebnych tagach które moga byc wymagane do odczytania strony
        public NeededTags.tiffRequirement GetPreviousNeeded(ushort atag)
        {
            // Relies on needed_tags being sorted ascending: it stops at the first requirement at
            // or above atag and returns the first earlier one not marked existInPage. When nothing
            // is found it returns a blank requirement with tag 0, which callers read as none.
            foreach (NeededTags.tiffRequirement tag in neededTags.needed_tags)
            {
                if (tag.tag >= atag) break;
                if (!tag.existInPage) return tag;
            }

            return new NeededTags.tiffRequirement();
        }

        //wstawia do wczytanej strony brakujące tagi które ustalił NeededTags
        public int CompleteNeeded()
        {
            int outVal = 0;
            int i = 0;

            List<TiffEntry> newEntries = new List<TiffEntry>();
            List<int> in_positions = new List<int>();

            // i counts only original entries, so each recorded position is the index of the entry
            // that the missing tag must precede.
            foreach (TiffEntry tiff in entries)
            {
                while (true)
                {


                    // Repeats for the same entry until no lower requirement is missing. Marking
                    // each requirement existInPage below is what lets this loop end.
                    NeededTags.tiffRequirement need_tag = GetPreviousNeeded(tiff.tag);
                    if (need_tag.tag != 0)
                    {
                        if (need_tag.existInPage == false)
                        {
                            outVal++;
                            TiffEntry newTiff = new TiffEntry();
                            newTiff.tag = need_tag.tag;
                            newTiff.type = need_tag.type;
                            // Count is copied only when it is set. The strip tags declare 0, so
                            // their new entries keep count 0.
                            if (need_tag.count != 0)
                            {
                                newTiff.count = need_tag.count;
                            }
                            need_tag.existInPage = true;
                            newEntries.Add(newTiff);
                            in_positions.Add(i);
                            continue;
                        }
                    }
                    break;
                }
                i++;
            }

            // Inserts from the back so earlier indices still point at their original entries. If
            // only 0xFE is unmarked, entries 0x100 and 0x111 get 0xFE inserted at index 0. An
            // unmarked requirement above the highest existing tag is never inserted.
            for (int j = newEntries.Count - 1; j >= 0; j--)
            {
                entries.Insert(in_positions[j], newEntries[j]);
            }

            return outVal;
        }

        /// <summary>
        /// Linear search that returns the first entry with the tag, or null when there is none.
        /// </summary>
        internal TiffEntry Entry(ushort tag)
        {
            foreach (TiffEntry en in entries)
            {
                if (en.tag == tag)
                {
                    return en;
                }
            }
            return null;
        }
    }

    class NeededTags
    {

        public class tiffRequirement
        {
            public ushort tag;
            public ushort type;
            public uint count;
            public MyObject value;
            /// <summary>
            /// Marks the requirement as satisfied: GetPreviousNeeded skips marked ones, and
            /// CompleteNeeded sets the mark after inserting.
            /// </summary>
            public bool existInPage;
            public string description = "";
            public tiffRequirement()
            { }
        }

        public List<tiffRequirement> needed_tags = new List<tiffRequirement>();

        //wyszukuje czy tag jest potrzebny
        public bool IsNeeded(ushort atag)
        {
            // Matches on the tag number only; type and count are not compared.
            foreach (tiffRequirement tag in needed_tags)
            {
                if (tag.tag == atag) return true;
            }

            return false;
        }

        //tagi które sa wymagane do odczytu strony
        public void FillNeeded()
        {
            // Each call appends all twelve requirements again, so a second call on one instance
            // duplicates them. The list must stay in ascending tag order for GetPreviousNeeded.
            tiffRequirement tag;

    
            tag = new tiffRequirement();
            tag.tag = 0xFE;
            tag.type = 4;
            tag.count = 1;
            tag.description = "NewSubfileType";
            tag.value = new MyObject((UInt16)0);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x100;
            tag.type = 4;
            tag.count = 1;
            tag.description = "ImageWidth";
            tag.value = new MyObject((Int16)(-1));
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x101;
            tag.type = 4;
            tag.count = 1;
            tag.description = "ImageLength";
            tag.value = new MyObject((Int16)(-1));
            needed_tags.Add(tag);

            tag = new tiffRequirement();
            tag.tag = 0x0102;
            tag.type = 3;
            tag.count = 1;
            tag.description = "BitsPerSample";
            tag.value = new MyObject((UInt16)1);
            needed_tags.Add(tag);

            tag = new tiffRequirement();
            tag.tag = 0x0106;
            tag.type = 3;
            tag.count = 1;
            tag.description = "PhotometricInterpretation";
            tag.value = new MyObject((Int16)1);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x111;
            tag.type = 4;
            tag.count = 0;
            tag.description = "StripOffsets";
            // The literal -1 resolves to the Int32 constructor, unlike the Int16 -1 used for the
            // width.
            tag.value = new MyObject(-1);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x115;
            tag.type = 3;
            tag.count = 1;
            tag.description = "SamplesPerPixel";
            tag.value = new MyObject((UInt16)1);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x116;
            tag.type = 4;
            tag.count = 1;
            tag.description = "RowsPerStrip";
            tag.value = new MyObject((Int16)(-1));
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x117;
            tag.type = 4;
            tag.count = 0;
            tag.description = "StripByteCounts";//wymagane
            tag.value = new MyObject((UInt16)1);
            needed_tags.Add(tag);

          
            tag = new tiffRequirement();
            tag.tag = 0x11A;
            tag.type = 5;
            tag.count = 1;
            tag.description = "Xresolution";
            tag.value = new MyObject((Int32)300);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x11B;
            tag.type = 5;
            tag.count = 1;
            tag.description = "Yresolution";
            tag.value = new MyObject((Int32)300);
            needed_tags.Add(tag);


            tag = new tiffRequirement();
            tag.tag = 0x128;
            tag.type = 3;
            tag.count = 1;
            tag.description = "ResolutionUnit";
            tag.value = new MyObject((Int16)2);
            needed_tags.Add(tag);
        }
    }

    public class MyObject
    {
        /// <summary>
        /// Boxed value whose runtime type chooses the branch taken in ValUInt32.
        /// </summary>
        public object val;
        public MyObject(UInt16 pval)
        {
            val = pval;
        }
        public MyObject(UInt32 pval)
        {
            val = pval;
        }
        public MyObject(Int16 pval)
        {
            val = pval;
        }
        public MyObject(Int32 pval)
        {
            val = pval;
        }
        public MyObject(bool pval)
        {
            val = pval;
        }
        //zamienia przechowywana wartosc na UInt32
        public bool ValUInt32(ref UInt32 ui32Val)
        {
            TypeCode type = Type.GetTypeCode(val.GetType());

            // Signed values are reinterpreted bitwise in an unchecked context: Int16 -1 becomes
            // 65535 and Int32 -1 becomes 4294967295, while 64-bit values keep their low 32 bits.
            if (type == TypeCode.Boolean)
            {
                if ((bool)val == true) ui32Val = 1; else ui32Val = 0;
                return true;
            }
            else if (type == TypeCode.Byte) { ui32Val = (Byte)val; return true; }
            else if (type == TypeCode.Char) { ui32Val = (char)val; return true; }
            else if (type == TypeCode.Int16) { ui32Val = (UInt16)(Int16)val; return true; }
            else if (type == TypeCode.Int32) { ui32Val = (UInt32)(Int32)val; return true; }
            else if (type == TypeCode.Int64) { ui32Val = (UInt32)(Int64)val; return true; }
            else if (type == TypeCode.SByte) { ui32Val = (UInt32)(SByte)val; return true; }
            else if (type == TypeCode.UInt16) { ui32Val = (UInt16)val; return true; }
            else if (type == TypeCode.UInt32) { ui32Val = (UInt32)val; return true; }
            else if (type == TypeCode.UInt64) { ui32Val = (UInt32)(UInt64)val; return true; }
            // Single, Double, String and any other types are not handled: false is returned and
            // ui32Val keeps its previous value.
            return false;
        }
    }
}
