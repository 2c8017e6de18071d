using System;
using System.Runtime.InteropServices;

// Binary records exchanged with the watch. They are overlaid on the packet bytes through
// pointers (clsTrackFile), so every struct is blittable and its Marshal.SizeOf is the record
// length on the wire:
//   GH-505                  header 24, summary DB_TRAIN 52, lap DB_LAP 36, point TrackPoint 28
//                           (little-endian)
//   GB-580P, GB-580B, 1000  header 24, summary DB_TRAIN2 64, lap DB_LAP2 48, point TrackPoint2 32
//                           (little-endian)
//   GH-625XT                header 29, summary DB_TRAIN2_Pack1 58, lap DB_LAP2_Pack1 41,
//                           point TrackPoint2_Pack1 25 (big-endian, byte packed)
// bMultiSport sits at the same offset in a header and in the summary that shares its layout
// (22, or 28 for the packed pair): 0xAA marks a lap section, 0x55 a point section, any other
// value a summary.
namespace GH505
{
    /// <summary>
    /// First point of a section (little-endian records).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PT_REC
    {
        public ushort wStartPt;
    }

    /// <summary>
    /// Last point (or lap) of a section, inclusive (little-endian records).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LAP_REC
    {
        public ushort wEndPt;
    }

    /// <summary>
    /// First point of a section (big-endian, packed records).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PT_REC_Pack1
    {
        public int wStartPt;
    }

    /// <summary>
    /// Last point (or lap) of a section, inclusive (big-endian, packed records).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LAP_REC_Pack1
    {
        public int wEndPt;
    }

    /// <summary>
    /// Section header, 24 bytes. The date is the year minus 2000, month, day, hour, minute and
    /// second; times are in tenths of a second.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DB_TRAIN_HEDAER
    {
        public byte bYear;              // 0
        public byte bMonth;             // 1
        public byte bDay;               // 2
        public byte bHour;              // 3
        public byte bMinute;            // 4
        public byte bSecond;            // 5
        public ushort wTotalPoint;      // 6
        public int lTotalTime;          // 8
        public int lTotalDistance;      // 12
        public ushort wLapCnts;         // 16
        public PT_REC PTREC;            // 18
        public LAP_REC LAPREC;          // 20
        public byte bMultiSport;        // 22
    }

    /// <summary>
    /// Section header of the GH-625XT, 29 bytes, big-endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DB_TRAIN_HEDAER_Pack1
    {
        public byte bYear;              // 0
        public byte bMonth;             // 1
        public byte bDay;               // 2
        public byte bHour;              // 3
        public byte bMinute;            // 4
        public byte bSecond;            // 5
        public uint wTotalPoint;        // 6
        public int lTotalTime;          // 10
        public int lTotalDistance;      // 14
        public ushort wLapCnts;         // 18
        public PT_REC_Pack1 PTREC;      // 20
        public LAP_REC_Pack1 LAPREC;    // 24
        public byte bMultiSport;        // 28
    }

    /// <summary>
    /// Record summary of the GH-505, 52 bytes. The first 23 bytes are laid out as
    /// DB_TRAIN_HEDAER.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DB_TRAIN
    {
        public byte bYear;              // 0
        public byte bMonth;             // 1
        public byte bDay;               // 2
        public byte bHour;              // 3
        public byte bMinute;            // 4
        public byte bSecond;            // 5
        public ushort wTotalPoint;      // 6
        public int lTotalTime;          // 8
        public int lTotalDistance;      // 12
        public ushort wLapCnts;         // 16
        public PT_REC PTREC;            // 18
        public LAP_REC LAPREC;          // 20
        public byte bMultiSport;        // 22
        public ushort wCalory;          // 24
        public ushort wMaxSpeed;        // 26
        public byte cMaxHeart;          // 28
        public byte cAvgHeart;          // 29
        public ushort wAscent;          // 30
        public ushort wDescent;         // 32
        public short sMinAlti;          // 34
        public short sMaxAlti;          // 36
        public ushort wAvgCadns;        // 38
        public ushort wBestCadns;       // 40
        public ushort wAvgPower;        // 42
        public ushort wMaxPower;        // 44
        public byte cSport1;            // 46
        public byte cSport2;            // 47
        public byte cSport3;            // 48
        public byte cSport4;            // 49
        public byte cSport5;            // 50
    }

    /// <summary>
    /// Record summary of the GB-580P, GB-580B and GB-1000, 64 bytes. The first 23 bytes are laid
    /// out as DB_TRAIN_HEDAER; temperatures are in tenths of a degree.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DB_TRAIN2
    {
        public byte bYear;              // 0
        public byte bMonth;             // 1
        public byte bDay;               // 2
        public byte bHour;              // 3
        public byte bMinute;            // 4
        public byte bSecond;            // 5
        public ushort wTotalPoint;      // 6
        public int lTotalTime;          // 8
        public int lTotalDistance;      // 12
        public ushort wLapCnts;         // 16
        public PT_REC PTREC;            // 18
        public LAP_REC LAPREC;          // 20
        public byte bMultiSport;        // 22
        public ushort wCalory;          // 24
        public uint wMaxSpeed;          // 28
        public byte cMaxHeart;          // 32
        public byte cAvgHeart;          // 33
        public ushort wAscent;          // 34
        public ushort wDescent;         // 36
        public short sMinAlti;          // 38
        public short sMaxAlti;          // 40
        public ushort wAvgCadns;        // 42
        public ushort wBestCadns;       // 44
        public ushort wAvgPower;        // 46
        public ushort wMaxPower;        // 48
        public byte cSport1;            // 50
        public byte cSport2;            // 51
        public byte cSport3;            // 52
        public byte cSport4;            // 53
        public byte cSport5;            // 54
        public short dAvgTemp;          // 56
        public short dMinTemp;          // 58
        public short dMaxTemp;          // 60
    }

    /// <summary>
    /// Record summary of the GH-625XT, 58 bytes, big-endian. The first 29 bytes are laid out as
    /// DB_TRAIN_HEDAER_Pack1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DB_TRAIN2_Pack1
    {
        public byte bYear;              // 0
        public byte bMonth;             // 1
        public byte bDay;               // 2
        public byte bHour;              // 3
        public byte bMinute;            // 4
        public byte bSecond;            // 5
        public uint wTotalPoint;        // 6
        public int lTotalTime;          // 10
        public int lTotalDistance;      // 14
        public ushort wLapCnts;         // 18
        public PT_REC_Pack1 PTREC;      // 20
        public LAP_REC_Pack1 LAPREC;    // 24
        public byte bMultiSport;        // 28
        public ushort wCalory;          // 29
        public uint wMaxSpeed;          // 31
        public byte cMaxHeart;          // 35
        public byte cAvgHeart;          // 36
        public ushort wAscent;          // 37
        public ushort wDescent;         // 39
        public short sMinAlti;          // 41
        public short sMaxAlti;          // 43
        public ushort wAvgCadns;        // 45
        public ushort wBestCadns;       // 47
        public ushort wAvgPower;        // 49
        public ushort wMaxPower;        // 51
        public byte cSport1;            // 53
        public byte cSport2;            // 54
        public byte cSport3;            // 55
        public byte cSport4;            // 56
        public byte cSport5;            // 57
    }

    /// <summary>
    /// Lap record of the GH-505, 36 bytes. Speed in hundredths, times in tenths of a second.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DB_LAP
    {
        public int lAccruedTime;        // 0
        public int lTotalTime;          // 4
        public int lTotalDistance;      // 8
        public ushort wCalory;          // 12
        public ushort wMaxSpeed;        // 14
        public byte cMaxHeart;          // 16
        public byte cAvgHeart;          // 17
        public short sMinAlti;          // 18
        public short sMaxAlti;          // 20
        public ushort wAvgCadns;        // 22
        public ushort wBestCadns;       // 24
        public ushort wAvgPower;        // 26
        public ushort wMaxPower;        // 28
        public byte cMultiSportIndex;   // 30
        public ushort wStartPt;         // 32
        public ushort wEndPt;           // 34
    }

    /// <summary>
    /// Lap record of the GB-580P, GB-580B and GB-1000, 48 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DB_LAP2
    {
        public int lAccruedTime;        // 0
        public int lTotalTime;          // 4
        public int lTotalDistance;      // 8
        public ushort wCalory;          // 12
        public uint wMaxSpeed;          // 16
        public byte cMaxHeart;          // 20
        public byte cAvgHeart;          // 21
        public short sMinAlti;          // 22
        public short sMaxAlti;          // 24
        public ushort wAvgCadns;        // 26
        public ushort wBestCadns;       // 28
        public ushort wAvgPower;        // 30
        public ushort wMaxPower;        // 32
        public byte cMultiSportIndex;   // 34
        public short dAvgTemp;          // 36
        public short dMinTemp;          // 38
        public short dMaxTemp;          // 40
        public ushort wStartPt;         // 42
        public ushort wEndPt;           // 44
    }

    /// <summary>
    /// Lap record of the GH-625XT, 41 bytes, big-endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DB_LAP2_Pack1
    {
        public int lAccruedTime;        // 0
        public int lTotalTime;          // 4
        public int lTotalDistance;      // 8
        public ushort wCalory;          // 12
        public uint wMaxSpeed;          // 14
        public byte cMaxHeart;          // 18
        public byte cAvgHeart;          // 19
        public short sMinAlti;          // 20
        public short sMaxAlti;          // 22
        public ushort wAvgCadns;        // 24
        public ushort wBestCadns;       // 26
        public ushort wAvgPower;        // 28
        public ushort wMaxPower;        // 30
        public byte cMultiSportIndex;   // 32
        public uint wStartPt;           // 33
        public uint wEndPt;             // 37
    }

    /// <summary>
    /// Track point of the GH-505, 28 bytes. Latitude and longitude in millionths of a degree,
    /// interval in tenths of a second.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TrackPoint
    {
        public int lLatitude;           // 0
        public int lLongitude;          // 4
        public short nAltitude;         // 8
        public ushort wSpeed;           // 10
        public byte cHeartRate;         // 12
        public int wIntervaltime;       // 16
        public short wCadence;          // 20
        public short wPwrCadence;       // 22
        public short wPower;            // 24
    }

    /// <summary>
    /// Track point of the GB-580P, GB-580B and GB-1000, 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TrackPoint2
    {
        public int lLatitude;           // 0
        public int lLongitude;          // 4
        public short nAltitude;         // 8
        public uint wSpeed;             // 12
        public byte cHeartRate;         // 16
        public int wIntervaltime;       // 20
        public short wCadence;          // 24
        public short wPwrCadence;       // 26
        public short wPower;            // 28
        public short nTemperature;      // 30
    }

    /// <summary>
    /// Track point of the GH-625XT, 25 bytes, big-endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TrackPoint2_Pack1
    {
        public int lLatitude;           // 0
        public int lLongitude;          // 4
        public short nAltitude;         // 8
        public uint wSpeed;             // 10
        public byte cHeartRate;         // 14
        public int wIntervaltime;       // 15
        public short wCadence;          // 19
        public short wPwrCadence;       // 21
        public short wPower;            // 23
    }
}

// The GH-625 family shares the records above; the namespace is kept for the files that import
// it.
namespace GH625
{
}
