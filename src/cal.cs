namespace BmsTester
{
    // CRC of the AN49502A SPI frames: CRC-8, polynomial 0xD5, initial value 0x00,
    // MSB first, not reflected, no final XOR
    static class cal
    {
        public static byte CRC_Calc(byte[] data)
        {
            byte crc = 0x00;
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte is folded into the top of the register before its eight shifts, so
                // empty data gives 0x00.
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    // A set top bit is shifted out and the polynomial is XORed in.
                    if ((crc & 0x80) == 0x80)
                        crc = (byte)((crc << 1) ^ 0xD5);
                    else
                        crc = (byte)(crc << 1);
                }
            }
            return crc;
        }
    }
}
