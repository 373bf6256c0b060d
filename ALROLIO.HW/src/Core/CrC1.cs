/*
 * Computes two independent checksums over a byte array, each a pure function of its inputs with no
 * shared state: CrC16 builds an additive sum kept within 0..255, CrC08 a bitwise CRC-8.
 */
namespace ALROLIO.HW.Core
{
    // erzeugt eine 2 Byte Prüfsumme aus einem character-Array
    // verarbeitet werden nur die ersten TxD_length Bytes im Array

    public class CrC1
    {
        /// <summary>
        /// Doubles the running sum and adds each byte, subtracting 0xFF whenever it passes 255, so
        /// the result never exceeds 255; e.g. {0x80, 0x80} gives 128, then 256-255+128 = 129.
        /// TxD_length must not exceed the array length, and zero returns 0.
        /// </summary>
        public ushort CrC16(byte[] TxD_B, int TxD_length)
        {
            byte TxD_B2;
            int j;
            ushort TxD_csum;

            TxD_csum = 0x0;
            for (j = 0; j < TxD_length; j++)
            {
                TxD_csum = (ushort)(TxD_csum << 1);
                if (((int) TxD_csum) > 255)
                {
                    TxD_csum = (ushort)(TxD_csum - 0xff);
                }
                TxD_B2 = TxD_B[j];
                TxD_csum = (ushort)(TxD_csum + TxD_B2);
                if (((int) TxD_csum) > 255)
                {
                    TxD_csum = (ushort)(TxD_csum - 0xff);
                }
            }
            return TxD_csum;
        }

        /// <summary>
        /// Handles at most 255 bytes since sz is a byte; for each bit it shifts right and XORs 0x8C
        /// when the low bit was set. An sz of 0 returns 0.
        /// </summary>
        public byte CrC08(byte[] ptr, byte sz)
        {
            byte crc, inbyte, dat;
            byte i;

            crc = 0;
            for (i = 0; i < sz; ++i)
            {
                inbyte = ptr[i];
                dat = (byte)(inbyte & 0xFF);
                crc ^= dat;
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x01) != 0)
                    {
                        crc = (byte)((crc >> 1) ^ 0x8C);

                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }

            return crc;
        }
    }
}
