/*
 * Holds one TIFF directory entry and decodes its raw out-of-line bytes. tag, type and count come
 * straight from the 12-byte entry, valOffset holds either the inline value or the offset of the
 * data, and multi_values holds the bytes copied from that offset. The numeric decoders take the
 * file's byte-order flags, where 'I' means least significant byte first and 'M' most significant
 * first. They return 0 or false when multi_values or flags is missing or empty.
 */
using System;

namespace PDFFunctionsITXTSharp
{
    public class TiffEntry
    {
        public ushort tag;
        public ushort type;
        public uint count;
        /// <summary>
        /// Starts as a boxed Int32 0, so ValUInt32 has a value to convert before TiffObject
        /// overwrites it.
        /// </summary>
        public MyObject valOffset = new MyObject(0);
        public bool necAndExist;
        public uint writeOffset;
        /// <summary>
        /// Raw bytes in file byte order. TiffFile fills them only for entries whose data lives at
        /// an offset.
        /// </summary>
        public byte[] multi_values;
        //odczytuje wiele wartości z multi_values do tablicy
        public int GetUInt16Values(ref ushort[] values, byte[] flags)
        {
            if (multi_values == null) return 0;
            if (multi_values.Length == 0) return 0;
            if (flags == null) return 0;
            // Gives one value per 2 bytes, and a trailing odd byte is ignored. An array supplied
            // by the caller is used as is and must hold at least outCount items.
            int outCount = multi_values.Length / 2;
            if (values == null)
                values = new ushort[outCount];

            int i = 0, i2 = 0;
            while (i < multi_values.Length)
            {
                if (i + 1 >= multi_values.Length) break;

                UInt16 val = 0;


                // Under 'I' the low byte comes first, so bytes 2C 01 give 0x012C = 300; under 'M'
                // the same 300 is stored as 01 2C. With any other flag 0 is stored for each value,
                // but the count is still returned.
                if (flags[0] == 'I')
                {
                    val = multi_values[i + 1];
                    val = (UInt16)((val << 8) + multi_values[i]);
                }
                else if (flags[0] == 'M')
                {
                    val = multi_values[i];
                    val = (UInt16)((val << 8) + multi_values[i + 1]);
                }

                values[i2] = val;
                i += 2;
                i2++;
            }



            return outCount;
        }

        //odczytuje wiele wartości z multi_values do tablicy
        public int GetUInt32Values(ref uint[] values, byte[] flags)
        {
            if (multi_values == null) return 0;
            if (multi_values.Length == 0) return 0;
            if (flags == null) return 0;
            // Four bytes per value; 1 to 3 leftover bytes are skipped by the bounds check below.
            int outCount = multi_values.Length / 4;
            if (values == null)
                values = new uint[outCount];

            int i = 0, i2 = 0;
            while (i < multi_values.Length)
            {
                if (i + 3 >= multi_values.Length) break;

                UInt32 val = 0;


                // Little-endian assembly starts from the highest address and works down: bytes 2C
                // 01 00 00 give 300.
                if (flags[0] == 'I')
                {
                    val = multi_values[i + 3];
                    val = ((val << 8) + multi_values[i + 2]);
                    val = (val << 8) + multi_values[i + 1];
                    val = (val << 8) + multi_values[i];
                }
                else if (flags[0] == 'M')
                {
                    val = multi_values[i];
                    val = (val << 8) + multi_values[i + 1];
                    val = (val << 8) + multi_values[i + 2];
                    val = (val << 8) + multi_values[i + 3];
                }

                values[i2] = val;
                i += 4;
                i2++;
            }



            return outCount;
        }

        public string GetString()
        {
            // Decodes the bytes as ASCII and strips the trailing NUL bytes that end TIFF strings.
            // Null data gives an empty string.
            if (multi_values == null) return "";

            return System.Text.Encoding.ASCII.GetString(multi_values).TrimEnd('\0');
        }

        //zapisuje współczynnik newVal/1 do multi_values, może się przydać na przyszłość
        public bool ModifyMultiValueRational(byte[] flags, int newVal)
        {
            if (multi_values == null) return false;
            if (multi_values.Length == 0) return false;
            if (flags == null) return false;
            int outCount = multi_values.Length / 4;
            // A rational is two 4-byte values, numerator then denominator, so the data must be 8
            // to 11 bytes long. Any other length is rejected and the data is left unchanged.
            if (outCount != 2) return false;

            long val_numer = newVal;
            long val_mul = 1;

            // Each shift pair isolates one byte of the numerator: B3 is the lowest byte and B0 the
            // highest. For newVal 300 (0x12C), B3 = 0x2C, B2 = 0x01 and B1 = B0 = 0.
            byte val_numer_B3 = (byte)((val_numer) << (24) >> (24));
            byte val_numer_B2 = (byte)((val_numer) << (16) >> (24));
            byte val_numer_B1 = (byte)((val_numer) << (8) >> (24));
            byte val_numer_B0 = (byte)((val_numer) >> 24);

            byte val_mul_B3 = (byte)((val_mul) << (24) >> (24));
            byte val_mul_B2 = (byte)((val_mul) << (16) >> (24));
            byte val_mul_B1 = (byte)((val_mul) << (8) >> (24));
            byte val_mul_B0 = (byte)((val_mul) >> 24);

            // 'I' writes the lowest byte first and 'M' the highest first, so 300/1 under 'I'
            // becomes 2C 01 00 00 01 00 00 00. With any other flag nothing is written, but true is
            // still returned.
            if (flags[0] == 'I')
            {
                multi_values[0] = val_numer_B3;
                multi_values[1] = val_numer_B2;
                multi_values[2] = val_numer_B1;
                multi_values[3] = val_numer_B0;

                multi_values[4] = val_mul_B3;
                multi_values[5] = val_mul_B2;
                multi_values[6] = val_mul_B1;
                multi_values[7] = val_mul_B0;
            }
            else if (flags[0] == 'M')
            {
                multi_values[0] = val_numer_B0;
                multi_values[1] = val_numer_B1;
                multi_values[2] = val_numer_B2;
                multi_values[3] = val_numer_B3;

                multi_values[4] = val_mul_B0;
                multi_values[5] = val_mul_B1;
                multi_values[6] = val_mul_B2;
                multi_values[7] = val_mul_B3;
            }

            return true;
        }


        //odczytuje wspolczynnik jako float na podstawie count i multi_values
        public bool GetRational(ref float val, byte[] flags)
        {
            if (multi_values == null) return false;
            if (multi_values.Length == 0) return false;
            if (flags == null) return false;
            int outCount = multi_values.Length / 4;
            // Exactly two 4-byte words are required: 8 bytes pass, while 16 bytes holding two
            // rationals are rejected.
            if (outCount != 2) return false;

            long val_numer = 0;
            long val_mul = 0;

            // Reads the numerator from bytes 0-3 and the denominator from bytes 4-7 in the file's
            // byte order. With an unknown flag both stay 0, and the zero check below returns
            // false.
            if (flags[0] == 'I')
            {

                val_numer = multi_values[3];
                val_numer = ((val_numer << 8) + multi_values[2]);
                val_numer = (val_numer << 8) + multi_values[1];
                val_numer = (val_numer << 8) + multi_values[0];

                val_mul = multi_values[7];
                val_mul = ((val_mul << 8) + multi_values[6]);
                val_mul = (val_mul << 8) + multi_values[5];
                val_mul = (val_mul << 8) + multi_values[4];

            }
            else if (flags[0] == 'M')
            {
                val_numer = multi_values[0];
                val_numer = (val_numer << 8) + multi_values[1];
                val_numer = (val_numer << 8) + multi_values[2];
                val_numer = (val_numer << 8) + multi_values[3];

                val_mul = multi_values[4];
                val_mul = (val_mul << 8) + multi_values[5];
                val_mul = (val_mul << 8) + multi_values[6];
                val_mul = (val_mul << 8) + multi_values[7];

                val = val_numer / val_mul;
            }

            if (val_mul == 0) return false;

            // Float division keeps fractions: 72 over 5 gives 14.4, and 300 over 1 gives 300.
            val = (float)val_numer / (float)val_mul;

            return true;
        }
    }
}
