/*
 * Checks keystrokes for text input and builds waypoint packets for a serial device. The valid*
 * helpers return true to reject a key and false to accept it. wayPointsTable creates the shared
 * static dtWayPoints table. wayPointsUpload reads row i of that table by column position, packs
 * its name, icon, altitude, latitude and longitude into a byte layout chosen by the clsDB device
 * flags, appends a checksum from clsCheckSum and hands the buffer to clsBackend.ComSend.
 * wayPointsTable must run before any upload, because the table is null until then and the upload
 * depends on its column order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using GH615_PC_Utility;


namespace GH615_PC_Utility
{
    class clsSendData
    {
        /// <summary>
        /// Shared by all instances. It stays null until wayPointsTable assigns it, and each later
        /// call replaces it.
        /// </summary>
        public static DataTable dtWayPoints;

        /// <summary>
        /// Returns true to reject the key and false to accept it. Letters, digits, space, backspace
        /// (8) and DEL (127) are accepted.
        /// </summary>
        public static bool validAlfaNum(char key)
        {
            int i = Convert.ToInt32(key);

            if (i >= 65 && i <= 90) return false;
            else if (i >= 97 && i <= 122) return false;
            else if (i >= 48 && i <= 57) return false;
            else if (i == 127 || i == 8) return false;
            else if (i == 32) return false;
            else return true;
        }

        public static bool validAlfaNum1(char key)
        {
            string str = Convert.ToString(key);
            char[] ch = str.ToCharArray();
            // Encodes the char as UTF-16 little-endian, so b[1] is the high byte of its code and
            // zero means a code up to 255. Characters above U+00FF, such as non-Latin letters, are
            // accepted. Of the rest, only printable ASCII 32–127 and backspace pass, so other
            // control codes and 128–255 are rejected.
            byte[] b = Encoding.Unicode.GetBytes(ch, 0, 1);
            if (b.Length == 2)
            {
                if (b[1] == 0)
                {
                    try
                    {

                        int i = Convert.ToInt16(key);
                        if (i >= 32 && i <= 127) return false;
                        if (i == 8) return false;
                        else return true;
                    }
                    catch (Exception)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            // An encoding that is not exactly two bytes long rejects the key.
            return true;
        }

        public static bool validNum(char key)
        {
            // Accepts only digits 0–9, backspace and DEL; any other key returns true and is
            // rejected.
            int i = Convert.ToInt32(key);
            if (i >= 48 && i <= 57) return false;
            else if (i == 127 || i == 8) return false;
            else return true;
        }

        public static bool validDecimal(char key)
        {
            // Same rule as validNum, but it also lets '.' (46) through.
            int i = Convert.ToInt32(key);
            if (i >= 48 && i <= 57) return false;
            else if (i == 46 || i == 127 || i == 8) return false;
            else return true;
        }

        public static void IntToBytes(int integer, out byte b1, out byte b2, out byte b3, out byte b4)
        {
            // Splits big-endian, with b1 as the high byte: 0x12345678 gives 0x12, 0x34, 0x56,
            // 0x78. The mask is a uint constant, so the int is widened to long first, and negative
            // values still yield valid bytes: -1 gives four 0xFF.
            b1 = Convert.ToByte((integer & 0xFF000000) >> 24);
            b2 = Convert.ToByte((integer & 0xFF0000) >> 16);
            b3 = Convert.ToByte((integer & 0xFF00) >> 8);
            b4 = Convert.ToByte((integer & 0xFF));
        }

        public static void IntToBytes(int integer, out byte b1, out byte b2)
        {
            // Keeps only the low 16 bits, with the high byte in b1. For example, 40000 becomes
            // -25536 (0x9C40), which gives 0x9C and 0x40.
            Int16 val = (Int16)integer;
            b1 = Convert.ToByte((val & 0xFF00) >> 8);
            b2 = Convert.ToByte((val & 0xFF));
        }

        public static void IntToBytesIndex(int integer, out byte b1, out byte b2)
        {
            Int16 val = (Int16)integer;
            // BitConverter uses the machine's byte order, so on a little-endian machine b1 gets
            // the low byte, the reverse of IntToBytes. For example, 300 gives 0x2C and then 0x01.
            byte[] bytes = BitConverter.GetBytes(val);
            b1 = bytes[0];
            b2 = bytes[1];
        }

        public static byte[] StrToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public static void wayPointsTable()
        {
            dtWayPoints = new DataTable();
            // The upload reads columns by position: 1 name, 2 icon index, 3 altitude, 4 latitude,
            // 5 longitude. Reordering or inserting columns changes what is sent. Columns added
            // without a type hold strings.
            dtWayPoints.Columns.Add("Sl No", System.Type.GetType("System.Int32"));
            dtWayPoints.Columns.Add("Location Name");
            dtWayPoints.Columns.Add("Icon Index", System.Type.GetType("System.Int16"));
            dtWayPoints.Columns.Add("Altitude", System.Type.GetType("System.Int32"));
            dtWayPoints.Columns.Add("Latitude", System.Type.GetType("System.Int32"));
            dtWayPoints.Columns.Add("Longitude", System.Type.GetType("System.Int32"));
            dtWayPoints.Columns.Add("Remarks");
        }

        public bool wayPointsUpload(int i)
        {
            // The clsDB device flags pick one of two layouts; the 625XT branch and the final
            // branch build the same 25-byte packet. i must be a valid row index of dtWayPoints.
            // The method returns whatever ComSend reports.
            if (clsDB.divName505 || clsDB.divName1000 || clsDB.divName580P || clsDB.divName580B)
            {
                byte[] buffer = new byte[29];
                buffer[0] = 0x02;
                buffer[1] = 0x00;
                // Byte 2 equals the buffer length minus four in both layouts: 29 − 4 = 25 (0x19)
                // here, and 25 − 4 = 21 below.
                buffer[2] = 0x19;
                buffer[3] = 0x76;
                buffer[4] = 0x01;
                buffer[5] = 0x00;

                string name = dtWayPoints.Rows[i][1].ToString();
                byte[] nameBuf = StrToByteArray(name.Length > 6 ? name.Substring(0, 6) : name);
                for (int j = 0; j < nameBuf.Length; j++)
                {
                    buffer[j + 8] = nameBuf[j];
                }
                // The packet holds six name characters (bytes 8–13), so a longer name is cut to
                // six; byte 14 is forced to 0. An empty name puts the terminator at byte 8.
                buffer[nameBuf.Length + 8] = 0;
                buffer[14] = 0x00;
                // Only the icon index's low byte is kept. Bytes 6, 7, 18 and 19 are never written
                // and stay zero.
                buffer[15] = (byte)Convert.ToInt16(dtWayPoints.Rows[i][2]);
                // This layout is little-endian because the high byte goes to the later index.
                // Altitude 300 puts 0x2C in buffer[16] and 0x01 in buffer[17], and latitude and
                // longitude fill 20–23 and 24–27 low byte first.
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][3]), out buffer[17], out buffer[16]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][4]), out buffer[23], out buffer[22], out buffer[21], out buffer[20]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][5]), out buffer[27], out buffer[26], out buffer[25], out buffer[24]);
                // The checksum is computed over the whole buffer while its last byte is still
                // zero.
                buffer[28] = (byte)clsCheckSum.getCheckSum(buffer);

                clsBackend clsBe = new clsBackend();
                return clsBe.ComSend(buffer, 23);
            }
            else if (clsDB.divName625XT)
            {
                byte[] buffer = new byte[25];
                buffer[0] = 0x02;
                buffer[1] = 0x00;
                buffer[2] = 21;
                buffer[3] = 0x76;
                buffer[4] = 0;
                buffer[5] = 0x01;

                string name = dtWayPoints.Rows[i][1].ToString();
                byte[] nameBuf = StrToByteArray(name.Length > 6 ? name.Substring(0, 6) : name);
                for (int j = 0; j < nameBuf.Length; j++)
                {
                    buffer[j + 6] = nameBuf[j];
                }
                buffer[nameBuf.Length + 6] = 0;
                buffer[12] = 0x00;
                buffer[13] = (byte)Convert.ToInt16(dtWayPoints.Rows[i][2]);
                // Big-endian here: altitude 300 puts 0x01 in buffer[14] and 0x2C in buffer[15].
                // The name (cut to six) keeps bytes 6–11 and byte 12 is forced to 0.
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][3]), out buffer[14], out buffer[15]);
                // Latitude and longitude go in high byte first, at 16–19 and 20–23.
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][4]), out buffer[16], out buffer[17], out buffer[18], out buffer[19]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][5]), out buffer[20], out buffer[21], out buffer[22], out buffer[23]);
                buffer[24] = (byte)clsCheckSum.getCheckSum(buffer);

                clsBackend clsBe = new clsBackend();
                return clsBe.ComSend(buffer, 23);
            }

            else
            {
                // Same layout as the 625XT branch, used for any device that no earlier flag
                // matched.
                byte[] buffer = new byte[25];
                buffer[0] = 0x02;
                buffer[1] = 0x00;
                buffer[2] = 21;
                buffer[3] = 0x76;
                buffer[4] = 0;
                buffer[5] = 0x01;

                string name = dtWayPoints.Rows[i][1].ToString();
                byte[] nameBuf = StrToByteArray(name.Length > 6 ? name.Substring(0, 6) : name);
                for (int j = 0; j < nameBuf.Length; j++)
                {
                    buffer[j + 6] = nameBuf[j];
                }
                buffer[nameBuf.Length + 6] = 0;
                buffer[12] = 0x00;
                buffer[13] = (byte)Convert.ToInt16(dtWayPoints.Rows[i][2]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][3]), out buffer[14], out buffer[15]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][4]), out buffer[16], out buffer[17], out buffer[18], out buffer[19]);
                IntToBytes(Convert.ToInt32(dtWayPoints.Rows[i][5]), out buffer[20], out buffer[21], out buffer[22], out buffer[23]);
                buffer[24] = (byte)clsCheckSum.getCheckSum(buffer);

                clsBackend clsBe = new clsBackend();
                return clsBe.ComSend(buffer, 23);
            }
        }
    }
}
