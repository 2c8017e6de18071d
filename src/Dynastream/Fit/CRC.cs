using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Method for computing FIT CRC
    /// </summary>
    public static class CRC
    {
        /// <summary>
        /// Get CRC
        /// </summary>
        /// <param name="crc">from previous CRC calculation</param>
        /// <param name="data">next byte</param>
        /// <returns>new CRC value</returns>
        public static UInt16 Get16(UInt16 crc, byte data)
        {
            // One entry for each 4-bit value. Each byte is folded in as two nibbles, low nibble
            // first, and swapping that order changes the result.
            UInt16[] crc_table = {
                0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
                0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400
            };

            UInt16 tmp = crc_table[crc & 0xF];
            // Worked example: Get16(0, 0x01) gives 0xCC01 after the low nibble and 0xC0C1 after
            // the high nibble.
            crc = (UInt16)(((crc >> 4) & 0x0FFF) ^ tmp ^ crc_table[data & 0xF]);

            tmp = crc_table[crc & 0xF];
            crc = (UInt16)(((crc >> 4) & 0x0FFF) ^ tmp ^ crc_table[(data >> 4) & 0xF]);

            return crc;
        }

        /// <summary>
        /// Computes File's CRC check
        /// </summary>
        /// <param name="dataBlock"></param>
        /// <param name="size">size to calc CRC on</param>
        /// <returns>crc value</returns>
        public static UInt16 Calc16(byte[] dataBlock, int size)
        {
            // Starts from 0 and covers only the first size bytes. A size larger than the array
            // throws.
            UInt16 crc = 0;
            for(int i=0; i< size; i++)
            {
                crc = Get16(crc, dataBlock[i]);
            }
            return crc;
        }
    }
}
