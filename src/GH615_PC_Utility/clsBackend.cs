using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace GH615_PC_Utility
{
    /// <summary>
    /// Device settings and profile read from the watch (0x85 system information, 0x86 system
    /// configuration) and written back by SetCofiguration.
    /// </summary>
    class clsSysConfigGH
    {
        public string userName = "";
        public string dobDay = "";
        public string dobMonth = "";
        public string dobYear = "";
        /// <summary>
        /// "Male" or "Female".
        /// </summary>
        public string gender = "";
        public int age;
        public string weightlb = "";
        public string weightKg = "";
        public string hightInch = "";
        public string hightCm = "";

        public int countWay;
        public int countActivity;
        public int countRoute;
        public int PCroute;

        public string deviceName = "";
        public string firmware = "";
    }

    /// <summary>
    /// Serial link to the watch and the settings kept beside the program (port, language).
    /// A new instance is made for almost every call, so the port settings are static and the port
    /// is opened for each exchange and closed again.
    /// </summary>
    class clsBackend
    {
        #region Constant declaration

        private const string portFileName = "Port.ini";
        private const string langFileName = "Language.ini";

        /// <summary>
        /// Wait for a reply, in milliseconds. Deleting tracks or waypoints takes the watch up to
        /// about ten seconds.
        /// </summary>
        private const int replyTimeout = 3000;
        private const int slowReplyTimeout = 20000;

        // Reply types checked by ComSend.
        private const byte typeTrackList = 0x78;
        private const byte typeSection = 0x80;
        private const byte typeSectionEnd = 0x8A;
        private const byte typeMemoryFull = 0x95;
        private const byte typeUploadEnd = 0x9A;
        private const byte typeWhoAmI = 0xBF;
        private const byte typeSetConfiguration = 0x96;

        #endregion Constant declaration

        #region Public Member Variables Declaration

        /// <summary>
        /// Saved port name, "" when nothing is saved. Loaded by GetComPort, set by writePortFile
        /// and by a successful testPort.
        /// </summary>
        public static string poName = "";
        public static int baudRate = 115200;

        public clsSysConfigGH objSysConfigGH = new clsSysConfigGH();

        #endregion

        /// <summary>
        /// Only one exchange at a time may use the port.
        /// </summary>
        private static readonly object portLock = new object();

        public clsBackend()
        {
        }

        #region Device commands

        /// <summary>
        /// Sends one frame as given and reads the watch's reply. On success the reply is left in
        /// clsTrackFile.dataBytes exactly as received: type byte, two length bytes (big-endian),
        /// payload and checksum. Returns false on a timeout, a bad checksum or an unexpected type.
        /// </summary>
        public bool ComSend(byte[] cmd, int code)
        {
            if (poName == "")
                GetComPort();

            int timeout = (code == 26 || code == 242) ? slowReplyTimeout : replyTimeout;
            int baud = clsDB.divLgnName625 ? 57600 : baudRate;
            byte[] reply;
            if (!Exchange(poName, baud, cmd, timeout, out reply))
                return false;

            // The track list and the download sections are parsed straight from dataBytes, so
            // only the expected types are let through.
            if (code == 24 && reply[0] != typeTrackList)
                return false;
            if (code == 251 && reply[0] != typeSection && reply[0] != typeSectionEnd)
                return false;

            clsTrackFile.dataBytes = reply;

            if (code == 27)
            {
                if (reply[0] == typeMemoryFull)
                    clsTrackFile.strMode = "full";
                else if (reply[0] == typeUploadEnd)
                    clsTrackFile.strMode = "end";
            }
            return true;
        }

        /// <summary>
        /// Reads the system information (0x85) and the profile (0x86) into objSysConfigGH.
        /// </summary>
        public bool GetCofiguration()
        {
            byte[] info;
            byte[] profile;
            if (!ReadSystemBlock(0x85, 43, out info))
                return false;
            if (!ReadSystemBlock(0x86, 24, out profile))
                return false;

            objSysConfigGH.deviceName = ByteArrayToText(info, 3, 21);
            objSysConfigGH.firmware = ByteArrayToText(info, 3 + 21, 17);
            objSysConfigGH.countWay = info[3 + 38];
            objSysConfigGH.PCroute = info[3 + 39];
            objSysConfigGH.countActivity = info[3 + 40] << 8 | info[3 + 41];
            objSysConfigGH.countRoute = info[3 + 42];

            int p = 3;
            objSysConfigGH.userName = ByteArrayToText(profile, p, 10);
            objSysConfigGH.gender = profile[p + 10] == 1 ? "Female" : "Male";
            objSysConfigGH.age = profile[p + 11];
            objSysConfigGH.weightKg = (profile[p + 12] << 8 | profile[p + 13]).ToString();
            objSysConfigGH.weightlb = (profile[p + 14] << 8 | profile[p + 15]).ToString();
            objSysConfigGH.hightCm = (profile[p + 16] << 8 | profile[p + 17]).ToString();
            objSysConfigGH.hightInch = (profile[p + 18] << 8 | profile[p + 19]).ToString();
            objSysConfigGH.dobYear = (profile[p + 20] << 8 | profile[p + 21]).ToString();
            objSysConfigGH.dobMonth = profile[p + 22].ToString();
            objSysConfigGH.dobDay = profile[p + 23].ToString();
            return true;
        }

        /// <summary>
        /// Writes the profile fields of objSysConfigGH to the watch (0x96). The current profile is
        /// read first, so a field that is empty or not a number keeps its value on the watch.
        /// </summary>
        public bool SetCofiguration()
        {
            byte[] profile;
            if (!ReadSystemBlock(0x86, 24, out profile))
                return false;

            int length = profile[1] << 8 | profile[2];
            byte[] cmd = new byte[length + 5];
            cmd[0] = 0x02;
            cmd[1] = (byte)((length + 1) >> 8);
            cmd[2] = (byte)((length + 1) & 0xff);
            cmd[3] = typeSetConfiguration;
            Array.Copy(profile, 3, cmd, 4, length);

            int p = 4;
            if (objSysConfigGH.userName != null && objSysConfigGH.userName != "")
            {
                byte[] name = Encoding.ASCII.GetBytes(objSysConfigGH.userName);
                for (int i = 0; i < 10; i++)
                    cmd[p + i] = i < name.Length ? name[i] : (byte)0;
            }
            if (objSysConfigGH.gender == "Female")
                cmd[p + 10] = 1;
            else if (objSysConfigGH.gender == "Male")
                cmd[p + 10] = 0;
            if (objSysConfigGH.age > 0 && objSysConfigGH.age < 256)
                cmd[p + 11] = (byte)objSysConfigGH.age;
            SetWord(cmd, p + 12, objSysConfigGH.weightKg);
            SetWord(cmd, p + 14, objSysConfigGH.weightlb);
            SetWord(cmd, p + 16, objSysConfigGH.hightCm);
            SetWord(cmd, p + 18, objSysConfigGH.hightInch);
            SetWord(cmd, p + 20, objSysConfigGH.dobYear);
            SetByte(cmd, p + 22, objSysConfigGH.dobMonth);
            SetByte(cmd, p + 23, objSysConfigGH.dobDay);
            cmd[cmd.Length - 1] = (byte)clsCheckSum.getCheckSum(cmd);

            if (poName == "")
                GetComPort();
            byte[] reply;
            if (!Exchange(poName, clsDB.divLgnName625 ? 57600 : baudRate, cmd, replyTimeout, out reply))
                return false;
            return reply[0] == typeSetConfiguration;
        }

        #endregion

        #region Port settings

        /// <summary>
        /// Loads the saved port into poName ("" when nothing is saved) and its baud rate.
        /// </summary>
        public bool GetComPort()
        {
            string name = ReadSetting(portFileName, "PortName");
            string baud = ReadSetting(portFileName, "BaudRate");
            int value;
            poName = name == null ? "" : name;
            if (baud != null && int.TryParse(baud, out value) && value > 0)
                baudRate = value;
            return poName != "";
        }

        /// <summary>
        /// Saves the port and baud rate in the settings file beside the program and uses them
        /// from now on.
        /// </summary>
        public bool writePortFile(string portName, int baud)
        {
            poName = portName == null ? "" : portName;
            baudRate = baud;
            return WriteSettings(portFileName, "PortName=" + poName + "\nBaudRate=" + baud.ToString());
        }

        /// <summary>
        /// Probes one port: opens it at the given baud, asks the watch who it is (0xBF) and
        /// closes it. When a watch answers, the port is saved under its "COM" name (the digits of
        /// the name, as the configuration dialog lists it).
        /// </summary>
        public bool testPort(string portName, int baud)
        {
            byte[] whoAmI = { 0x02, 0x00, 0x01, 0xBF, 0xBE };
            byte[] reply;
            if (string.IsNullOrEmpty(portName))
                return false;
            if (!Exchange(portName, baud, whoAmI, replyTimeout, out reply))
                return false;
            if (reply[0] != typeWhoAmI)
                return false;

            writePortFile(ShortPortName(portName), baud);
            return true;
        }

        #endregion

        #region Language

        /// <summary>
        /// Sets clsDB.CultureInfo from the language file, "en" when nothing is saved.
        /// </summary>
        public void ReadLangName()
        {
            string code = ReadSetting(langFileName, "Language");
            if (code == null || code.Trim() == "")
                clsDB.CultureInfo = "en";
            else
                clsDB.CultureInfo = code.Trim();
        }

        public bool writeLangName(string code)
        {
            return WriteSettings(langFileName, "Language=" + code);
        }

        #endregion

        #region Other

        /// <summary>
        /// The stored settings as a Name/Value table (language, port, baud rate).
        /// </summary>
        public bool Preference(out DataTable dtPreference)
        {
            dtPreference = new DataTable("Preference");
            dtPreference.Columns.Add("Name");
            dtPreference.Columns.Add("Value");
            try
            {
                ReadLangName();
                GetComPort();
                dtPreference.Rows.Add("Language", clsDB.CultureInfo);
                dtPreference.Rows.Add("PortName", poName);
                dtPreference.Rows.Add("BaudRate", baudRate.ToString());
                dtPreference.AcceptChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ASCII text of data[start] to data[end], both included, so 0x7d000..0x7d01a gives
        /// 27 characters. Nothing is trimmed.
        /// </summary>
        public string ByteArrayToValue(byte[] data, int start, int end)
        {
            if (data == null || start < 0 || end < start || end >= data.Length)
                return "";
            return Encoding.ASCII.GetString(data, start, end - start + 1);
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Opens the port, writes cmd, reads one reply frame "Type LenHi LenLo payload CK" and
        /// closes the port. False on any port error, a timeout or a bad checksum.
        /// </summary>
        private static bool Exchange(string portName, int baud, byte[] cmd, int timeout, out byte[] reply)
        {
            reply = null;
            if (string.IsNullOrEmpty(portName) || cmd == null)
                return false;

            lock (portLock)
            {
                SerialPort port = new SerialPort(portName, baud, Parity.None, 8, StopBits.One);
                try
                {
                    port.Handshake = Handshake.None;
                    port.ReadTimeout = timeout;
                    port.WriteTimeout = timeout;
                    port.Open();
                    port.DiscardInBuffer();
                    port.Write(cmd, 0, cmd.Length);

                    byte[] head = new byte[3];
                    if (!ReadExact(port, head, 0, 3))
                        return false;
                    int length = head[1] << 8 | head[2];
                    byte[] frame = new byte[length + 4];
                    Array.Copy(head, frame, 3);
                    if (!ReadExact(port, frame, 3, length + 1))
                        return false;

                    // The checksum is the XOR of the length bytes and the payload, i.e. of every
                    // byte between the type and the checksum itself.
                    if (clsCheckSum.getCheckSum(frame) != frame[frame.Length - 1])
                        return false;
                    reply = frame;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    try
                    {
                        if (port.IsOpen)
                            port.Close();
                        port.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Reads exactly count bytes. SerialPort.Read throws TimeoutException when nothing arrives
        /// within ReadTimeout.
        /// </summary>
        private static bool ReadExact(SerialPort port, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = port.Read(buffer, offset, count);
                if (n <= 0)
                    return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        /// <summary>
        /// Sends the bare request 02 00 01 cmd ck and returns a validated 0x85/0x86 reply with at
        /// least minLength payload bytes.
        /// </summary>
        private bool ReadSystemBlock(byte cmd, int minLength, out byte[] reply)
        {
            byte[] request = { 0x02, 0x00, 0x01, cmd, 0x00 };
            request[4] = (byte)clsCheckSum.getCheckSum(request);
            if (poName == "")
                GetComPort();
            if (!Exchange(poName, clsDB.divLgnName625 ? 57600 : baudRate, request, replyTimeout, out reply))
                return false;
            if (reply[0] != cmd || !clsCheckSum.IsValidSystemConfiguration(reply))
                return false;
            return reply.Length - 4 >= minLength;
        }

        /// <summary>
        /// Zero-padded ASCII field: the text up to the first zero byte.
        /// </summary>
        private static string ByteArrayToText(byte[] data, int start, int count)
        {
            int n = 0;
            while (n < count && data[start + n] != 0)
                n++;
            return Encoding.ASCII.GetString(data, start, n);
        }

        /// <summary>
        /// Writes a numeric string as a big-endian 16-bit value; anything else leaves the bytes.
        /// </summary>
        private static void SetWord(byte[] data, int index, string value)
        {
            decimal number;
            if (value == null || !decimal.TryParse(value, out number) || number < 0 || number > 65535)
                return;
            int word = (int)Math.Round(number);
            data[index] = (byte)(word >> 8);
            data[index + 1] = (byte)(word & 0xff);
        }

        private static void SetByte(byte[] data, int index, string value)
        {
            int number;
            if (value == null || !int.TryParse(value, out number) || number < 0 || number > 255)
                return;
            data[index] = (byte)number;
        }

        /// <summary>
        /// "COM" plus the digits of the port's own name: /dev/ttyUSB0 gives COM0, COM3 stays COM3.
        /// A name without digits is kept as it is.
        /// </summary>
        private static string ShortPortName(string portName)
        {
            string name = portName.Substring(portName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            StringBuilder digits = new StringBuilder();
            foreach (char c in name)
            {
                if (c >= '0' && c <= '9')
                    digits.Append(c);
            }
            if (digits.Length == 0)
                return portName;
            return "COM" + digits.ToString();
        }

        /// <summary>
        /// Value of "key=value" in a settings file beside the program; null when the file or the
        /// key is missing or cannot be read.
        /// </summary>
        private static string ReadSetting(string fileName, string key)
        {
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + fileName;
                if (!File.Exists(path))
                    return null;
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim() == key)
                        return line.Substring(eq + 1).Trim();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static bool WriteSettings(string fileName, string text)
        {
            try
            {
                StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + fileName, false);
                writer.WriteLine(text);
                writer.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}

namespace GH505
{
    /// <summary>
    /// The same backend under the name the track code uses.
    /// </summary>
    class clsBackend : GH615_PC_Utility.clsBackend
    {
    }
}
