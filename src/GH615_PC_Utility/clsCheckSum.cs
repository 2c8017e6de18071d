/*
 * Static helpers that XOR-checksum device packets and format elapsed seconds as text. The
 * validators check a packet's leading type byte, then its big-endian length and its trailing
 * checksum. IsValidTrain reads the shared clsTrackFile.dataBytes instead of taking a parameter.
 */
using System;

namespace GH615_PC_Utility {
    internal class clsCheckSum {
        public static int getCheckSum(byte[] data) {
            int checkSum = 0;
            // XORs every byte except the first and the last. For example, {9,1,2,9} gives 1^2 = 3.
            for (int i = 1; i < data.Length - 1; i++) {
                checkSum ^= data[i];
            }
            return checkSum;
        }
        public static string getTimefromSec(double seconds) {
            try {
                int hours;
                // Days beyond the first fold into the hour count. For example, 90061 seconds is
                // day 2, 01:01:01, so the result is "25:01:01". Any exception yields "00:00:00".
                System.DateTime time = System.Convert.ToDateTime("01-01-01 00:00:00").AddSeconds(seconds);
                hours = (time.Day - 1) * 24 + time.Hour;
                return hours.ToString("D2") + ":" + time.ToString("mm:ss");
            } catch {
                return "00:00:00";
            }
        }
        public static string getTimefromSec(string sec) {
            try {
                // Only the time-of-day part of the parsed value is kept.
                System.DateTime time = System.Convert.ToDateTime(sec);
                return time.ToString("HH:mm:ss");
            } catch {
                return "00:00:00";
            }
        }
        public static bool IsValidSystemConfiguration(byte[] data) {
            if (data[0] != 134 && data[0] != 133) return false; else {
                int checkSum;
                // The length must equal the array size minus 4. Starting from byte 1, the checksum
                // XORs bytes 1 through length+2 and compares the result with the last byte. For
                // example, {134,0,2,a,b,c} passes when 0^2^a^b equals c.
                int length = data[1] * 256 + data[2];
                if (!(length == data.Length - 4)) return false; else {
                    checkSum = data[1];
                    for (int i = 2; i < length + 3; i++) {
                        checkSum ^= data[i];
                    }
                    if (checkSum == data[length + 3]) return true; else return false;
                }
            }
        }
        public static bool IsValidWayPoint(byte[] data) {
            // Uses the same framing and checksum as IsValidSystemConfiguration, with type byte
            // 119.
            if (!(data[0] == 119)) return false; else {
                int checkSum;
                int length = data[1] * 256 + data[2];
                if (!(length == data.Length - 4)) return false; else {
                    checkSum = data[1];
                    for (int i = 2; i < length + 3; i++) {
                        checkSum ^= data[i];
                    }
                    if (checkSum == data[length + 3]) return true; else return false;
                }
            }
        }
        public static bool IsValidTrain(out bool Eof) {
            try {
                if (clsTrackFile.dataBytes[0] != 128 && clsTrackFile.dataBytes[0] != 138) {
                    Eof = false;
                    return false;
                }
                // Type 138 skips the checksum, returns true and sets Eof. Type 128 checks the
                // checksum without comparing the length to the array size. Any exception sets
                // clsTrackFile.strMode to "fail".
                if (clsTrackFile.dataBytes[0] == 128) {
                    int checkSum;
                    int length = clsTrackFile.dataBytes[1] * 256 + clsTrackFile.dataBytes[2];
                    checkSum = clsTrackFile.dataBytes[1];
                    for (int i = 2; i < length + 3; i++) {
                        checkSum ^= clsTrackFile.dataBytes[i];
                    }
                    Eof = false;
                    if (checkSum == clsTrackFile.dataBytes[length + 3]) return true;
                    return false;
                }
                Eof = true;
                return true;
            } catch {
                clsTrackFile.strMode = "fail";
                Eof = false;
                return false;
            }
        }
        public clsCheckSum() {
        }
    }
}
