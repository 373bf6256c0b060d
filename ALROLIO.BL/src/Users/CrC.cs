/*
 * Two checksums over the first given count of bytes of an array: CrC16 folds bytes into an 8-bit
 * rotate-and-add sum, and CrC08 is a bit-reflected CRC-8 with polynomial 0x8C, which
 * BwGetAccessKey uses.
 */
using System;

namespace ALROLIO.BL.Users
{
    public class CrC
    {
                /*
          Function Description:
          Calculate the CRC16, for a 8-bits Unsigned char[] input.

          Arguments:
          [Input]
          TxD_B: data input.
          TxD_length: data length.
          [Output]
          ushort CrC16: return the calculating result.
  * */
        public UInt16 CrC16(byte[] TxD_B, int TxD_length)
        {
            UInt16 CrC16;
            byte tmp = 0;
            
            // Each step keeps the value within 0 to 0xFF, so the 16-bit result never exceeds one
            // byte; a length of zero returns 0, and a length beyond the array throws.
            CrC16 = 0x0000;
            
            for (int i = 0; i < TxD_length; i++)
            {
                // Doubling, then subtracting 0xFF above 0xFF, rotates 8 bits left, and the same
                // subtraction after adding folds the carry back in; for {0x80, 0x01}: 0x80, then
                // 0x100 becomes 0x01, plus 1 gives 0x02.
                CrC16 <<= 1;
                if (CrC16 > 0xFF) 
                {
                    CrC16 -= 0xFF; 
                }
                
                tmp = TxD_B[i];
                CrC16 += tmp;
                if (CrC16 > 0xFF)
                {
                    CrC16 -= 0xFF;
                }
            }
            
            
            return CrC16;
        }
        /*
        /////////////////////////////////////////////////////////////////////////
        //  CRC8
        /////////////////////////////////////////////////////////////////////////*/
        public byte CrC08(byte[] ptr, byte sz)
        {
            byte CrC08 = 0;

            byte i, inbyte;
            byte k = 0;
            for (; k < sz; k++)
            {
                inbyte = ptr[k];
                inbyte &= 0xff;      // Important, Take only the low bit.
                CrC08 ^= inbyte;

                for (i = 0; i < 8; i++)
                {
                    // Example: the single byte 0x01 yields 0x5E after its eight shifts.
                    if ((CrC08 & 0x01) != 0)
                    {
                        CrC08 = (byte)((CrC08 >> 1) ^ 0x8c);
                    }

                    else
                        CrC08 >>= 1;
                }
            }

            return CrC08;
        }
    }
}
