/*
 * Converts training records between device byte packets and DataTables, and builds the byte
 * packets that send records, routes and commands back. Incoming bytes sit in the static dataBytes
 * buffer. The parse methods walk it with the add cursor and fill dtTrackHead, dtTrackLap and
 * dtTrackFile, and they also copy rows into NEWclsDB tables. The trackPointsUpload builders read
 * dsActivity, dsActDetails, dtTrackLap or dtTrackFile and leave a framed packet in dataBytes,
 * while RouteUpload, delAllData and StartTrainMode pass theirs straight to
 * GH505.clsBackend.ComSend. For the pointer-based parsers, a record's summary must be parsed
 * before its laps, because the summary resets the shared accrued-time total. A summary from
 * trackPointsUploadDB2Hdr or trackPointsUploadDB2Hdr2 must be built before the binary lap and
 * point builders that copy its saved header.
 */
using System;
using System.Data;
using GH505;
using GH625;
using System.IO;
using System.Runtime.InteropServices;
using System.Net;

using DevComponents.DotNetBar;

namespace GH615_PC_Utility
{
    /// <summary>
    /// Every field except add is static, so all instances share the same tables, buffers and saved
    /// headers. The instance field add is the only per-object state. The header reader and the
    /// pointer-based parsers reset it to 3. trackFileParse and the byte-based trackLapFileParse
    /// overload use whatever value it holds when they are called.
    /// </summary>
    class clsTrackFile
    {
        #region Constant declaration


        private const double fCoef = 0.0066943800229;
        /// <summary>
        /// 6378137 is the WGS-84 equatorial radius in metres. DistanceOfTwoPoints and GPS_Distance
        /// multiply a central angle by it, and CountDist_LatLon builds its radii from it, so all
        /// three return metres.
        /// </summary>
        private const double aCoef = 6378137;
        #endregion Constant declaration

        #region Public Member Variables Declaration

        /// <summary>
        /// Read by the upload builders in two shapes. The DB, DB625 and 2Lap builders take summary
        /// values from row 0 by column index (3 duration, 4 distance, 5 to 9, 14 and 15) and lap
        /// values from columns 18 to 28 of every row. trackPointsUploadAct and
        /// trackPointsUploadAct2 instead read column 1 of rows 2 to 8 as an item/value list.
        /// </summary>
        public static DataTable dsActivity;
        /// <summary>
        /// Point rows for the older upload builders: column 1 latitude, 2 longitude, 3 altitude, 4
        /// speed, 5 heart rate and 6 interval, all read back through strings. Its row count is also
        /// written into several packets as the record's total point count.
        /// </summary>
        public static DataTable dsActDetails;

        public static string strMode = "";

        public static int MaxCount;

        /// <summary>
        /// The one buffer used in both directions. GetTrackHeader and the parse methods read
        /// whatever it holds, and each trackPointsUpload builder replaces it with the finished
        /// packet, trailing checksum included. A builder that fails inside its try block returns
        /// before this assignment, so the previous contents stay.
        /// </summary>
        public static byte[] dataBytes;
        public static string strLapStartEnd;

        /// <summary>
        /// One row per stored record, rebuilt by GetTrackHeader. Column 0 holds the date, time and
        /// a trailing number. Column 1 holds a '|'-joined list of values that the summary branch of
        /// a pointer-based parser later overwrites with a longer list.
        /// </summary>
        public static DataTable dtTrackHead;
        /// <summary>
        /// Lap rows with the columns that dtTrackLapInt creates. Parsers append to it by position,
        /// while the lap upload builders and trackPointsUploadHdr read it back by column name, so
        /// both the names and the order must stay as dtTrackLapInt defines them.
        /// </summary>
        public static DataTable dtTrackLap;
        /// <summary>
        /// Point rows with the columns that trackFileGrid creates. Parsers write it by position,
        /// the binary point builders read it by name and position, and trackPointsUploadHdr derives
        /// ascent and descent from its Altitude column.
        /// </summary>
        public static DataTable dtTrackFile;

        /// <summary>
        /// Byte cursor into dataBytes. Parsing starts at offset 3, and each method that walks
        /// records moves it past every record it reads, so its value after a call depends on how
        /// many records were read.
        /// </summary>
        private int add = 3;

        /// <summary>
        /// Leading header part of the last native-order summary built by trackPointsUploadHdr. The
        /// native-order lap and point builders copy it into their packets and then overwrite only
        /// the start and end indices.
        /// </summary>
        public static DB_TRAIN_HEDAER trainHeader;
        /// <summary>
        /// Big-endian counterpart of trainHeader. It is set only when the DB_TRAIN2_Pack1 summary
        /// is built, and it is copied by the packed lap and point builders.
        /// </summary>
        public static DB_TRAIN_HEDAER_Pack1 trainHeaderMore;  

        public static DataSet zenvatogh505 = new DataSet("GH-505_Dataform");
        public static DataSet zenvatogh625 = new DataSet("GH-625_Dataform");

        public static bool getTrackFile = false;

        /// <summary>
        /// When true, numeric strings are treated as using a comma decimal mark. getSpeed,
        /// getLatLon, GetInterval and the altitude splits in the upload builders all switch
        /// separators on this flag, so it has to match the culture that formats and parses the
        /// numbers.
        /// </summary>
        public static bool sysGerman = false;

        /// <summary>
        /// Route points for RouteUpload, created by routeTable. Columns 1 and 2 hold integer
        /// coordinates that are sent as four-byte values without further scaling.
        /// </summary>
        public static DataTable dtRoute;
        #endregion 

        #region Member Functions Definition

        /// <summary>
        /// This Method is used to Read training sheet headers.
        /// </summary>
        /// <returns>Trackheader table.</returns>
        public DataTable trackGrid()
        {
            // This empty table is returned only when the fallback below fills it. When a file
            // loads, the variable is replaced by that file's first table.
            DataTable trackHeader = new DataTable("TrackItem");
            
            try
            {
                DataSet ds= new DataSet();
                // The culture code selects one localized preference file. Any code not matched
                // here falls through to TrackItem_8.xml, so a new language needs its own branch as
                // well as its own file.
                if (clsDB.CultureInfo == "en")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem.xml");
                else if (clsDB.CultureInfo == "de")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_3.xml");
                else if (clsDB.CultureInfo == "es")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_4.xml");
                else if (clsDB.CultureInfo == "fr")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_5.xml");
                else if (clsDB.CultureInfo == "it")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_6.xml");
                else if (clsDB.CultureInfo == "ja")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_7.xml");
                else
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem_8.xml");

                // Only the first table of the loaded DataSet is kept; any other tables in the file
                // are ignored.
                trackHeader = ds.Tables[0];
            }
            catch (FileNotFoundException fnfex)
            {
                // Only a missing file is handled here, and any other read error propagates to the
                // caller. The fallback builds nine English item rows, each with an empty Value, in
                // the order training file, start time, duration, distance, calories, max speed,
                // max and average heart rate, and point count.
                trackHeader.Columns.Add("Item");
                trackHeader.Columns.Add("Value");

                DataRow dr = trackHeader.NewRow();
                dr[0] = "Training File";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Start Time";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Duration";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Distance(Km)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Calories(Cal)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Max Speed(Km/Hr)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                // AcceptChanges at this point marks the first six rows Unchanged. The three rows
                // added after it stay in the Added state until something accepts them.
                trackHeader.AcceptChanges();

                dr = trackHeader.NewRow();
                dr[0] = "Max Heart Rate";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Avg Heart Rate";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "No of Track Point(s)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                // The fallback is written to the application folder itself, not to Preference. The
                // next call therefore still looks for the localized file and rebuilds this table
                // if that file is absent.
                trackHeader.WriteXml(AppDomain.CurrentDomain.BaseDirectory + "TrackItem.xml");
            }

            return trackHeader;
        }

        /// <summary>
        /// Returns the longer label list for laps and summaries. When a localized file loads, three
        /// temperature rows are appended to it. When the file is missing, nineteen English rows are
        /// built without temperature rows, including lap time, average speed, lap count, ascent and
        /// descent, cadence, power and altitude, and are written to TrackItem2.xml.
        /// </summary>
        public DataTable trackGrid2()
        {
            DataTable trackHeader = new DataTable("TrackItem");
            try
            {
                DataSet ds = new DataSet();
                // Culture codes map to files as in trackGrid, but these file names have no
                // underscore. Unmatched codes fall through to TrackItem8.xml.
                if (clsDB.CultureInfo == "en")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem2.xml");
                else if (clsDB.CultureInfo == "de")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem3.xml");
                else if (clsDB.CultureInfo == "es")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem4.xml");
                else if (clsDB.CultureInfo == "fr")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem5.xml");
                else if (clsDB.CultureInfo == "it")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem6.xml");
                else if (clsDB.CultureInfo == "ja")
                    ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem7.xml");
                else  ds.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "Preference\\TrackItem8.xml");
                trackHeader = ds.Tables[0];

                // The temperature rows go after the file's own rows with an empty Value. dr[0] and
                // dr[1] assume the file's first two columns are the item and the value.
                DataRow dr = trackHeader.NewRow();
                dr[0] = "Avg Temperature";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Min Temperature";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Max Temperature";
                dr[1] = "";
                trackHeader.Rows.Add(dr);
            }
            catch (FileNotFoundException fnfex)
            {
                trackHeader.Columns.Add("Item");
                trackHeader.Columns.Add("Value");

                DataRow dr = trackHeader.NewRow();
                dr[0] = "Training File";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Start Time";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Lap Time";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Distance(Km)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Calories(Cal)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Max Speed(Km/Hr)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                // As in trackGrid, each AcceptChanges marks only the rows added before it as
                // Unchanged. Rows added after the last call stay Added.
                trackHeader.AcceptChanges();

                dr = trackHeader.NewRow();
                dr[0] = "Avg Speed(Km/Hr)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                trackHeader.AcceptChanges();

                dr = trackHeader.NewRow();
                dr[0] = "Max Heart Rate";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Avg Heart Rate";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "No of Track Point(s)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "No of Lap(s)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Ascending Height(M)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Descending Height(M)";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Avg Cadence";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Max Cadence";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "Avg Power";
                dr[1] = "";
                trackHeader.Rows.Add(dr);


                dr = trackHeader.NewRow();
                dr[0] = "Max Power";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "MinAltitude";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                dr = trackHeader.NewRow();
                dr[0] = "MaxAltitude";
                dr[1] = "";
                trackHeader.Rows.Add(dr);

                // Written to the application folder, not Preference, so it never replaces the
                // localized file that the try block reads.
                trackHeader.WriteXml(AppDomain.CurrentDomain.BaseDirectory + "TrackItem2.xml");
            }

            return trackHeader;
        }


        /// <summary>
        /// This method is used to create the track grid
        /// </summary>
        public void trackFileGrid()
        {
            // Columns 0 to 7 exist for every device. Parsers and builders address them by
            // position, so Sl No, Latitude, Longitude, Altitude, Speed, Heart Rate, Interval Time
            // and Index must keep this order.
            dtTrackFile = new DataTable("TrackFileItem");
            dtTrackFile.Columns.Add("Sl No", System.Type.GetType("System.Int32"));
            dtTrackFile.Columns.Add("Latitude", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Longitude", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Altitude", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Speed", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Heart Rate", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Interval Time", System.Type.GetType("System.Double"));
            dtTrackFile.Columns.Add("Index", System.Type.GetType("System.Int32"));

            // When clsDB.divLgnName625 is false the table gains four more columns, making 12.
            // trackPointsUploadDB3 sends temperature only when it sees 12 columns. The point
            // parsers that write positions 8 to 11, and the binary builders that read Cadence,
            // PwrCadence and Power by name, need this wider table.
            if( !clsDB.divLgnName625)
            {
                dtTrackFile.Columns.Add("Cadence", System.Type.GetType("System.Int32"));
                dtTrackFile.Columns.Add("PwrCadence", System.Type.GetType("System.Int32"));
                dtTrackFile.Columns.Add("Power", System.Type.GetType("System.Int32"));
                dtTrackFile.Columns.Add("Temperature", System.Type.GetType("System.Double"));//Temperature
            }

            dtTrackFile.AcceptChanges();
        }


        /// <summary>
        /// Creates the lap table with untyped columns, which hold strings unless a parser stores a
        /// double. TrackMasterID through endIndex are always present. The cadence, power, altitude,
        /// multisport-index and temperature columns are added only when clsDB.divLgnName625 is
        /// false, giving 21 columns instead of 11.
        /// </summary>
        public void dtTrackLapInt()
        {
            dtTrackLap = new DataTable("trackLapMaster");
            dtTrackLap.Columns.Add("TrackMasterID");
            dtTrackLap.Columns.Add("LapNo");
            dtTrackLap.Columns.Add("AccruedTime");
            dtTrackLap.Columns.Add("TotalTime");
            dtTrackLap.Columns.Add("totalDistance");
            dtTrackLap.Columns.Add("calory");

            dtTrackLap.Columns.Add("MaxSpeed");
            dtTrackLap.Columns.Add("MaxHR");
            dtTrackLap.Columns.Add("AvgHR");
            dtTrackLap.Columns.Add("startIndex");
            dtTrackLap.Columns.Add("endIndex");

            // The lap parsers write positions 11 to 17, and trackLapFileParse2 also writes 18 to
            // 20. trackPointsUploadDB2Lap2 sends temperatures only when the table has more than 18
            // columns, so these columns must stay in this order after the base eleven.
            if( !clsDB.divLgnName625)
            {
                dtTrackLap.Columns.Add("AvgCadence");
                dtTrackLap.Columns.Add("BestCadence");
                dtTrackLap.Columns.Add("AvgPower");
                dtTrackLap.Columns.Add("MaxPower");

                dtTrackLap.Columns.Add("MinAltitude");
                dtTrackLap.Columns.Add("MaxAltitude");

                dtTrackLap.Columns.Add("MultiSportIndex");
                dtTrackLap.Columns.Add("AvgTemp");//Temperature
                dtTrackLap.Columns.Add("MinTemp");//Temperature
                dtTrackLap.Columns.Add("MaxTemp");//Temperature
            }

            dtTrackLap.AcceptChanges();
        }


        /// <summary>
        /// This Method is used to Split the read payload to seperate training sheet Lat; Lon; altimeter data.
        /// </summary>
        /// <param name="index">Training sheet count.</param>
        public void trackFileParse(int index)
        {
            // Only a buffer whose first byte is 0x80 is parsed. Any other buffer leaves
            // dtTrackFile untouched, without an error.
            if (dataBytes[0] == 0x80)
            {
                // Each point takes 15 bytes after a 30-byte overhead, and integer division drops a
                // partial record. A 330-byte buffer gives (330 - 30) / 15 = 20 points; a 344-byte
                // one also gives 20.
                int r = (dataBytes.Length - 30) / 15;
                // The first point starts at 25 + add + 1, which is offset 29 when add is 3. add is
                // the shared cursor and is not reset here, so a different value left by an earlier
                // call moves the start.
                int i = 25 + add + 1;
                DataRow dr;
                double dbAlt = 0;
                for (int j = 0; j < r; j++)
                {
                    dr = dtTrackFile.NewRow();
                    dr[0] = (j + 1).ToString();
                    // Latitude and longitude are four big-endian bytes in millionths of a degree.
                    // For example, 0x01 0x5E 0xF3 0xC0 is 23000000 and is stored as 23. The top
                    // byte shifted into bit 31 makes the int negative when that bit is set, which
                    // gives southern and western values.
                    dr[1] = (((dataBytes[i] << 24) | (dataBytes[1 + i] << 16) | (dataBytes[2 + i] << 8) | dataBytes[3 + i]) / 1000000.0).ToString();
                    dr[2] = (((dataBytes[4 + i] << 24) | (dataBytes[5 + i] << 16) | (dataBytes[6 + i] << 8) | dataBytes[7 + i]) / 1000000.0).ToString();

                    // Altitude is two big-endian bytes. They are read unsigned here and folded to
                    // a signed value below.
                    dr[3] = ((dataBytes[8 + i] << 8) | dataBytes[9 + i]).ToString();

                    // The string is parsed back so that the two's-complement fold can apply. Bytes
                    // 0xFF 0xF6 give 65526, which becomes 65526 - 65536 = -10.
                    dbAlt = Convert.ToDouble(dr[3].ToString());

                    //Handle negative values
                    if (dbAlt >= 32768)
                        dr[3] = dbAlt - 65536;

                    // Speed is two bytes in hundredths, so 2550 becomes 25.5. Large values are not
                    // folded here, unlike in the other parsers.
                    dr[4] = (((dataBytes[10 + i] << 8) | dataBytes[11 + i]) / 100.00).ToString();

                    // Heart rate is one unsigned byte, from 0 to 255.
                    dr[5] = (dataBytes[12 + i]).ToString();

                    // Interval time is two bytes in tenths, so 25 becomes 2.5.
                    dr[6] = (((dataBytes[13 + i] << 8) | (dataBytes[14 + i])) / 10.0).ToString();

                    // The Index column tags each point with the caller's record number, so rows
                    // from several records can share dtTrackFile and be told apart.
                    dr[7] = index.ToString();

                    dtTrackFile.Rows.Add(dr);
                    // Advances by the fixed 15-byte point size. With add at 3 and r from the
                    // formula above, the last read stays inside the buffer.
                    i = i + 15;
                }
                dtTrackFile.AcceptChanges();
            }
        }

        /// <summary>
        /// Running accrued lap time in seconds, kept across calls so that laps arriving in several
        /// packets continue one total. The summary branch of each pointer-based parser resets it to
        /// 0, so a record's summary packet must be parsed before its lap packets.
        /// </summary>
        static double tempTime = 0;

        /// <summary>
        /// Reads one packet whose record header sits at offset 3 and dispatches on that header's
        /// bMultiSport byte. A value of 170 means lap records follow, and they go to dtTrackLap. A
        /// value of 85 means track points follow, and they go to dtTrackFile. Any other value means
        /// the bytes at offset 3 are a whole DB_TRAIN summary, which is formatted into row HeadNum
        /// of dtTrackHead.
        /// </summary>
        public void trackLapFileParse(int index, int HeadNum)
        {
            // These instances exist only so that Marshal.SizeOf can give the byte length of each
            // record layout. The data itself is read through pointers into dataBytes.
            DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
            DB_LAP Lap = new DB_LAP();
            TrackPoint TrackP = new TrackPoint();
            double data = 0;

            // Reset so that every packet is read from offset 3, whatever an earlier call left in
            // the shared cursor.
            add = 3;

            unsafe
            {
                // fixed pins dataBytes so the garbage collector cannot move it while raw pointers
                // into it are in use. The pointers are valid only inside this block.
                fixed (byte* bPtr = dataBytes)
                {
                    // A packet too short to hold a header returns without touching any table.
                    if (dataBytes.Length < add + Marshal.SizeOf(tLap))
                        return;
                    DB_TRAIN_HEDAER* trail = (DB_TRAIN_HEDAER*)(bPtr + add);
                    if (trail->bMultiSport == 170)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        // PTREC.wStartPt and LAPREC.wEndPt give the first and last record numbers
                        // in this packet, and the count is inclusive: start 4 and end 7 give 4
                        // records. The lap builders set these same fields to sLap and eLap - 1, so
                        // a packet built for laps 4 up to 8 reads back as 4 records.
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            // Stops early when the next record would run past the buffer end, so a
                            // truncated packet yields only the records that fit.
                            if (add + Marshal.SizeOf(Lap) > dataBytes.Length)
                                break;
                            DB_LAP* l = (DB_LAP*)(bPtr + add);
                            DataRow dr = dtTrackLap.NewRow();
                            dr[0] = index.ToString();
                            // Lap numbers continue from the packet's start index. With wStartPt 4,
                            // the first lap here is numbered 5.
                            dr[1] = (i + 1 + trail->PTREC.wStartPt).ToString();

                            // lTotalTime is in tenths of a second, so dividing by 10 gives
                            // seconds. The static tempTime carries the running sum across packets:
                            // laps of 600 and 650 give accrued times of 60 and 125. Column 3 keeps
                            // the lap's own time in seconds.
                            tempTime = tempTime + Convert.ToDouble(l->lTotalTime) / 10;
                            dr[2] = tempTime;
                            dr[3] = Convert.ToDouble(l->lTotalTime)/10;

                            dr[4] = l->lTotalDistance.ToString();
                            dr[5] = l->wCalory.ToString();
                            data = Convert.ToDouble(l->wMaxSpeed);

                            // Max speed uses two scales. Raw values up to 10000 are hundredths, so
                            // 2550 gives 25.5. Larger values use (raw - 9000) / 10, so 10500 gives
                            // 150. getSpeed applies the inverse mapping when encoding.
                            if (data > (10000))
                                dr[6] = (data - 9000) / 10.0;
                            else dr[6] = data / 100.0;

                            dr[7] = l->cMaxHeart.ToString();
                            dr[8] = l->cAvgHeart.ToString();
                            dr[9] = l->wStartPt.ToString();
                            dr[10] = l->wEndPt.ToString();
                            dr[11] = l->wAvgCadns.ToString();
                            dr[12] = l->wBestCadns.ToString();
                            dr[13] = l->wAvgPower.ToString();
                            dr[14] = l->wMaxPower.ToString();
                            dr[15] = l->sMinAlti.ToString();
                            dr[16] = l->sMaxAlti.ToString();
                            dr[17] = l->cMultiSportIndex.ToString();

                            dtTrackLap.Rows.Add(dr);

                            add = add + Marshal.SizeOf(Lap);

                            // ImportRow copies the row and its values into the NEWclsDB table. The
                            // original row stays in dtTrackLap.
                            NEWclsDB.dtTrackLapHeads.ImportRow(dr);
                        }
                        dtTrackLap.AcceptChanges();
                    }
                    else if (trail->bMultiSport == 85)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        // The point branch uses the same inclusive count from the header's start
                        // and end fields.
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(TrackP) > dataBytes.Length)
                                break;
                            TrackPoint* L = (TrackPoint*)(bPtr + add);
                            DataRow dr = dtTrackFile.NewRow();
                            // Sl No restarts at 1 for each packet, unlike the lap numbers above,
                            // which continue from wStartPt.
                            dr[0] = (i + 1).ToString();
                            dr[1] = (L->lLatitude / 1000000.0).ToString();
                            dr[2] = (L->lLongitude / 1000000.0).ToString();
                            dr[3] = L->nAltitude.ToString();
                            data = Convert.ToDouble(L->wSpeed);

                            // Same two speed scales as for laps: 2550 gives 25.5, and 10500 gives
                            // 150.
                            if (data > (10000))
                                dr[4] = ((data - 9000) / 10.0).ToString();
                            else dr[4] = (data / 100.0).ToString();

                            dr[5] = L->cHeartRate.ToString();

                            dr[6] = (L->wIntervaltime / 10.0).ToString();

                            dr[7] = index.ToString();

                            // Cadence, PwrCadence and Power are written to positions 8 to 10.
                            // These exist only in the wider dtTrackFile that trackFileGrid builds
                            // when clsDB.divLgnName625 is false.
                            dr[8] = L->wCadence.ToString();
                            dr[9] = L->wPwrCadence.ToString();
                            dr[10] = L->wPower.ToString();

                            dtTrackFile.Rows.Add(dr);

                            add = add + Marshal.SizeOf(TrackP);

                            NEWclsDB.dtTrackPoints.ImportRow(dr);
                        }
                        dtTrackFile.AcceptChanges();
                    }
                    else
                    {
                        // In this branch add is still 3, so the whole DB_TRAIN is read from the
                        // same offset as the header. A buffer shorter than that layout returns
                        // without any change.
                        if (dataBytes.Length < add + Marshal.SizeOf(typeof(DB_TRAIN)))
                            return;
                        DB_TRAIN* trainL = (DB_TRAIN*)(bPtr + add);
                        // Resetting the shared accrued time marks the start of a new record, and
                        // laps parsed after this count again from zero.
                        tempTime = 0;
                        // Twenty-two values are joined with '|' in a fixed order, replacing the
                        // shorter seven-value list that GetTrackHeader put in this row. Max speed
                        // stays raw here, unlike in the lap rows.
                        dtTrackHead.Rows[HeadNum][1] = trainL->lTotalTime.ToString() + "|" +
                            trainL->lTotalDistance.ToString() + "|" +
                            trainL->wCalory.ToString() + "|" +
                            trainL->wMaxSpeed.ToString() + "|" +
                            trainL->cMaxHeart.ToString() + "|" +
                            trainL->cAvgHeart.ToString() + "|" +
                            trainL->wTotalPoint.ToString() + "|" +
                            trainL->wLapCnts.ToString() + "|" +
                            trainL->wAscent.ToString() + "|" +
                            trainL->wDescent.ToString() + "|" +
                            trainL->wAvgCadns.ToString() + "|" +
                            trainL->wBestCadns.ToString() + "|" +
                            trainL->wAvgPower.ToString() + "|" +
                            trainL->wMaxPower.ToString() + "|" +
                            trainL->sMinAlti.ToString() + "|" +
                            trainL->sMaxAlti.ToString() + "|" +
                            trainL->bMultiSport.ToString() + "|" +
                            trainL->cSport1.ToString() + "|" +
                            trainL->cSport2.ToString() + "|" +
                            trainL->cSport3.ToString() + "|" +
                            trainL->cSport4.ToString() + "|" +
                            trainL->cSport5.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Byte-by-byte parser for packets whose first byte is 0x80. When islap is false it fills
        /// dtTrackFile with 15-byte points, and when islap is true it fills dtTrackLap with 22-byte
        /// laps. Offsets start at 30 + add + 1, so the shared cursor add is used as it stands and
        /// is not reset.
        /// </summary>
        public void trackLapFileParse(int index, bool islap)
        { 
            if (!islap)//Points
            {
                if (dataBytes[0] == 0x80)
                {

                    // Points here follow a 35-byte overhead, so a 335-byte buffer gives (335 - 35)
                    // / 15 = 20 points. With add at 3 the first point starts at offset 34.
                    int r = (dataBytes.Length - 35) / 15;
                    int i = 30 + add + 1;
                    DataRow dr;
                    double dbAlt = 0;
                    double speed = 0;
                    for (int j = 0; j < r; j++)
                    {
                        dr = dtTrackFile.NewRow();
                        dr[0] = (j + 1).ToString();
                        dr[1] = (((dataBytes[i] << 24) | (dataBytes[1 + i] << 16) | (dataBytes[2 + i] << 8) | dataBytes[3 + i]) / 1000000.0).ToString();
                        dr[2] = (((dataBytes[4 + i] << 24) | (dataBytes[5 + i] << 16) | (dataBytes[6 + i] << 8) | dataBytes[7 + i]) / 1000000.0).ToString();

                        dr[3] = ((dataBytes[8 + i] << 8) | dataBytes[9 + i]).ToString();

                        dbAlt = Convert.ToDouble(dr[3].ToString());

                        //Handle negative values
                        if (dbAlt >= 32768)
                            dr[3] = dbAlt - 65536;

                        dr[4] = (((dataBytes[10 + i] << 8) | dataBytes[11 + i]) / 100.00).ToString();
                        speed = Convert.ToDouble(dr[4].ToString());
                        // Speeds above 100 are folded back. A raw 10500 reads as 105.00, then (105
                        // - 90) * 10 = 150, which matches the (raw - 9000) / 10 rule used
                        // elsewhere. The format keeps at most two decimals.
                        if (speed > 100)
                            dr[4] = ((speed - 90) * 10).ToString("#.##");

                        dr[5] = (dataBytes[12 + i]).ToString();

                        dr[6] = (((dataBytes[13 + i] << 8) | (dataBytes[14 + i])) / 10.0).ToString();

                        dr[7] = index.ToString();

                        dtTrackFile.Rows.Add(dr);
                        i = i + 15;

                        // Each point row is also copied into NEWclsDB.dtTrackPoints. The row added
                        // to dtTrackFile is left as it is.
                        NEWclsDB.dtTrackPoints.ImportRow(dr);
                    }
                    dtTrackFile.AcceptChanges();
                }

            }
            else //Laps
            {
                if (dataBytes[0] == 0x80)
                {
                    // Laps take 22 bytes each after the same 35-byte overhead, so a 123-byte
                    // buffer gives (123 - 35) / 22 = 4 laps.
                    int r = (dataBytes.Length - 35) / 22;
                    int i = 30 + add + 1;
                    DataRow dr;
                    // This local tempTime starts at zero on each call and hides the static field.
                    // Accrued time here therefore never carries over between packets, and the
                    // pointer-based parsers' total is left alone.
                    double tempTime = 0;
                    double maxSpeed = 0;
                    for (int j = 0; j < r; j++)
                    {
                        dr = dtTrackLap.NewRow();
                        dr[0] = index.ToString();
                        dr[1] = (j + 1).ToString();
                        // Bytes 4 to 7 of each lap are its total time in tenths of a second. They
                        // feed the accrued sum in seconds, while column 3 keeps the raw tenths.
                        // Bytes 0 to 3 of the record are not read.
                        tempTime = tempTime + Convert.ToDouble(((dataBytes[4 + i] << 24) | (dataBytes[5 + i] << 16) | (dataBytes[6 + i] << 8) | dataBytes[7 + i])) / 10.0;
                        dr[2] = tempTime;
                        dr[3] = ((dataBytes[4 + i] << 24) | (dataBytes[5 + i] << 16) | (dataBytes[6 + i] << 8) | dataBytes[7 + i]).ToString();

                        // Distance is four big-endian bytes, and calories follow as two bytes.
                        dr[4] = ((dataBytes[8 + i] << 24) | (dataBytes[9 + i] << 16) | (dataBytes[10 + i] << 8) | dataBytes[11 + i]).ToString();

                        dr[5] = ((dataBytes[12 + i] << 8) | (dataBytes[13 + i])).ToString();

                        dr[6] = ((dataBytes[14 + i] << 8) | (dataBytes[15 + i])).ToString();
                        maxSpeed = Convert.ToDouble(dr[6].ToString());
                        // Same two scales as elsewhere: raw 2550 gives 25.5, and raw 10500 gives
                        // 150.
                        if (maxSpeed > (10000))
                            dr[6] = (maxSpeed - 9000) / 10.0;
                        else dr[6] = (maxSpeed / 100);

                        dr[7] = (dataBytes[16 + i]).ToString();

                        dr[8] = (dataBytes[17 + i]).ToString();

                        // Start and end point indices are two big-endian bytes each and close the
                        // 22-byte record.
                        dr[9] = ((dataBytes[18 + i] << 8) | (dataBytes[19 + i])).ToString();

                        dr[10] = ((dataBytes[20 + i] << 8) | (dataBytes[21 + i])).ToString();

                        dtTrackLap.Rows.Add(dr);
                        i = i + 22;

                        NEWclsDB.dtTrackLapHeads.ImportRow(dr);
                    }
                    dtTrackLap.AcceptChanges();
                }
            }
        }
        /// <summary>
        /// This Method is used to Split the read payload to seperate lap header data and graph data.
        /// </summary>
        /// <param name="index">Training sheet count.</param>
        /// <param name="HeadNum">Training sheet index.</param>
        public void trackLapFileParse1(int index, int HeadNum)
        {
            // Same parsing as trackLapFileParse(int, int), statement for statement: the header
            // sits at offset 3, 170 selects laps, 85 selects points, and any other value is
            // treated as a DB_TRAIN summary.
            DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
            DB_LAP Lap = new DB_LAP();

            TrackPoint TrackP = new TrackPoint();
            double data = 0;

            // Reset so that this packet is read from offset 3, whatever an earlier parse left in
            // the cursor.
            add = 3;

            unsafe
            {
                fixed (byte* bPtr = dataBytes)
                {
                    if (dataBytes.Length < add + Marshal.SizeOf(tLap))
                        return;
                    DB_TRAIN_HEDAER* trail = (DB_TRAIN_HEDAER*)(bPtr + add);
                    if (trail->bMultiSport == 170)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(Lap) > dataBytes.Length)
                                break;
                            DB_LAP* l = (DB_LAP*)(bPtr + add);
                            DataRow dr = dtTrackLap.NewRow();
                            dr[0] = index.ToString();
                            dr[1] = (i + 1 + trail->PTREC.wStartPt).ToString();

                            // Uses the same static tempTime as trackLapFileParse, so mixing the
                            // two methods on one record still gives one running total.
                            tempTime = tempTime + Convert.ToDouble(l->lTotalTime) / 10;
                            dr[2] = tempTime;
                            dr[3] = Convert.ToDouble(l->lTotalTime)/10;

                            dr[4] = l->lTotalDistance.ToString();
                            dr[5] = l->wCalory.ToString();
                            data = Convert.ToDouble(l->wMaxSpeed);

                            if (data > (10000))
                                dr[6] = (data - 9000) / 10.0;
                            else dr[6] = data / 100.0;

                            dr[7] = l->cMaxHeart.ToString();
                            dr[8] = l->cAvgHeart.ToString();
                            dr[9] = l->wStartPt.ToString();
                            dr[10] = l->wEndPt.ToString();
                            dr[11] = l->wAvgCadns.ToString();
                            dr[12] = l->wBestCadns.ToString();
                            dr[13] = l->wAvgPower.ToString();
                            dr[14] = l->wMaxPower.ToString();
                            dr[15] = l->sMinAlti.ToString();
                            dr[16] = l->sMaxAlti.ToString();
                            dr[17] = l->cMultiSportIndex.ToString();

                            dtTrackLap.Rows.Add(dr);

                            add = add + Marshal.SizeOf(Lap);

                            NEWclsDB.dtTrackLapHeads.ImportRow(dr);
                        }
                        dtTrackLap.AcceptChanges();
                    }
                    else if (trail->bMultiSport == 85)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            // As for laps, the loop stops at the first point that would pass the
                            // buffer end.
                            if (add + Marshal.SizeOf(TrackP) > dataBytes.Length)
                                break;
                            TrackPoint* L = (TrackPoint*)(bPtr + add);
                            DataRow dr = dtTrackFile.NewRow();
                            dr[0] = (i + 1).ToString();
                            dr[1] = (L->lLatitude / 1000000.0).ToString();
                            dr[2] = (L->lLongitude / 1000000.0).ToString();
                            dr[3] = L->nAltitude.ToString();
                            data = Convert.ToDouble(L->wSpeed);

                            if (data > (10000))
                                dr[4] = ((data - 9000) / 10.0).ToString();
                            else dr[4] = (data / 100.0).ToString();

                            dr[5] = L->cHeartRate.ToString();

                            dr[6] = (L->wIntervaltime / 10.0).ToString();

                            dr[7] = index.ToString();

                            dr[8] = L->wCadence.ToString();
                            dr[9] = L->wPwrCadence.ToString();
                            dr[10] = L->wPower.ToString();

                            dtTrackFile.Rows.Add(dr);

                            add = add + Marshal.SizeOf(TrackP);

                            NEWclsDB.dtTrackPoints.ImportRow(dr);
                        }
                        dtTrackFile.AcceptChanges();
                    }
                    else
                    {
                        if (dataBytes.Length < add + Marshal.SizeOf(typeof(DB_TRAIN)))
                            return;
                        DB_TRAIN* trainL = (DB_TRAIN*)(bPtr + add);
                        // This reset also clears the total built up by the other pointer-based
                        // parsers, since they all share tempTime.
                        tempTime  = 0;
                        dtTrackHead.Rows[HeadNum][1] = trainL->lTotalTime.ToString() + "|" +
                            trainL->lTotalDistance.ToString() + "|" +
                            trainL->wCalory.ToString() + "|" +
                            trainL->wMaxSpeed.ToString() + "|" +
                            trainL->cMaxHeart.ToString() + "|" +
                            trainL->cAvgHeart.ToString() + "|" +
                            trainL->wTotalPoint.ToString() + "|" +
                            trainL->wLapCnts.ToString() + "|" +
                            trainL->wAscent.ToString() + "|" +
                            trainL->wDescent.ToString() + "|" +
                            trainL->wAvgCadns.ToString() + "|" +
                            trainL->wBestCadns.ToString() + "|" +
                            trainL->wAvgPower.ToString() + "|" +
                            trainL->wMaxPower.ToString() + "|" +
                            trainL->sMinAlti.ToString() + "|" +
                            trainL->sMaxAlti.ToString() + "|" +
                            trainL->bMultiSport.ToString() + "|" +
                            trainL->cSport1.ToString() + "|" +
                            trainL->cSport2.ToString() + "|" +
                            trainL->cSport3.ToString() + "|" +
                            trainL->cSport4.ToString() + "|" +
                            trainL->cSport5.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Variant for the DB_LAP2, TrackPoint2 and DB_TRAIN2 layouts, which add temperatures.
        /// Speeds are always hundredths, with no folding of large values. Temperatures are tenths
        /// of a degree, and the summary string ends with three raw temperature values.
        /// </summary>
        public void trackLapFileParse2(int index, int HeadNum)
        {
            DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
            // The LAP2 and Point2 record sizes, not the ones used by the other parsers, drive both
            // the bounds checks and the cursor steps below.
            DB_LAP2 Lap = new DB_LAP2();

            TrackPoint2 TrackP = new TrackPoint2();

            add = 3;

            unsafe
            {
                fixed (byte* bPtr = dataBytes)
                {
                    if (dataBytes.Length < add + Marshal.SizeOf(tLap))
                        return;
                    DB_TRAIN_HEDAER* trail = (DB_TRAIN_HEDAER*)(bPtr + add);
                    if (trail->bMultiSport == 170)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(Lap) > dataBytes.Length)
                                break;
                            DB_LAP2* l = (DB_LAP2*)(bPtr + add);
                            DataRow dr = dtTrackLap.NewRow();
                            dr[0] = index.ToString();
                            dr[1] = (i + 1 + trail->PTREC.wStartPt).ToString();

                            tempTime = tempTime + Convert.ToDouble(l->lTotalTime) / 10;
                            dr[2] = tempTime;
                            dr[3] = Convert.ToDouble(l->lTotalTime) / 10;

                            dr[4] = l->lTotalDistance.ToString();
                            dr[5] = l->wCalory.ToString();

                            // Max speed is taken as plain hundredths here, so a raw 10500 gives
                            // 105, not 150 as in the other lap parsers.
                            dr[6] = Convert.ToDouble(l->wMaxSpeed)/100.0;

                            dr[7] = l->cMaxHeart.ToString();
                            dr[8] = l->cAvgHeart.ToString();
                            dr[9] = l->wStartPt.ToString();
                            dr[10] = l->wEndPt.ToString();
                            dr[11] = l->wAvgCadns.ToString();
                            dr[12] = l->wBestCadns.ToString();
                            dr[13] = l->wAvgPower.ToString();
                            dr[14] = l->wMaxPower.ToString();
                            dr[15] = l->sMinAlti.ToString();
                            dr[16] = l->sMaxAlti.ToString();
                            dr[17] = l->cMultiSportIndex.ToString(); //MultiSportIndex

                            // Temperatures arrive in tenths, so a raw 235 is stored as 23.5.
                            // Positions 18 to 20 need the 21-column lap table.
                            dr[18] = Convert.ToDouble(l->dAvgTemp) / 10.0;
                            dr[19] = Convert.ToDouble(l->dMinTemp) / 10.0;
                            dr[20] = Convert.ToDouble(l->dMaxTemp) / 10.0;

                            dtTrackLap.Rows.Add(dr);

                            add = add + Marshal.SizeOf(Lap);

                            NEWclsDB.dtTrackLapHeads.ImportRow(dr);
                        }
                        dtTrackLap.AcceptChanges();
                    }
                    else if (trail->bMultiSport == 85)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        int r = trail->LAPREC.wEndPt - trail->PTREC.wStartPt + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(TrackP) > dataBytes.Length)
                                break;
                            TrackPoint2* L = (TrackPoint2*)(bPtr + add);
                            DataRow dr = dtTrackFile.NewRow();
                            dr[0] = (i + 1).ToString();
                            dr[1] = (L->lLatitude / 1000000.0).ToString();
                            dr[2] = (L->lLongitude / 1000000.0).ToString();
                            dr[3] = L->nAltitude.ToString();

                            // Speed is plain hundredths with no fold.
                            dr[4] = (Convert.ToDouble(L->wSpeed)/100.0).ToString();
                         
                            dr[5] = L->cHeartRate.ToString();

                            dr[8] = L->wCadence.ToString();
                            dr[10] = L->wPower.ToString();
                            // Temperature in tenths goes to position 11, the last column of the
                            // wider point table. Columns are filled out of order, but each by an
                            // explicit position, so the order of these statements does not matter.
                            dr[11] = (L->nTemperature / 10.0).ToString();

                            dr[6] = (L->wIntervaltime / 10.0).ToString();

                            dr[7] = index.ToString();

                            dr[9] = L->wPwrCadence.ToString();
                            dtTrackFile.Rows.Add(dr);

                            add = add + Marshal.SizeOf(TrackP);

                            NEWclsDB.dtTrackPoints.ImportRow(dr);
                        }
                        dtTrackFile.AcceptChanges();
                    }
                    else
                    {
                        // The summary check uses the larger DB_TRAIN2 size, so a buffer that holds
                        // a DB_TRAIN but no temperatures returns without change.
                        if (dataBytes.Length < add + Marshal.SizeOf(typeof(DB_TRAIN2)))
                            return;
                        DB_TRAIN2* trainL = (DB_TRAIN2*)(bPtr + add);
                        tempTime = 0;
                        // cSport1 is written as 3 into dataBytes itself before formatting. The
                        // summary string therefore always reports 3 for it, and the buffer keeps
                        // the changed byte.
                        trainL->cSport1 = 3;
                        // Twenty-five values: the DB_TRAIN list plus average, minimum and maximum
                        // temperature, left raw in tenths.
                        dtTrackHead.Rows[HeadNum][1] = trainL->lTotalTime.ToString() + "|" +
                            trainL->lTotalDistance.ToString() + "|" +
                            trainL->wCalory.ToString() + "|" +
                            trainL->wMaxSpeed.ToString() + "|" +
                            trainL->cMaxHeart.ToString() + "|" +
                            trainL->cAvgHeart.ToString() + "|" +
                            trainL->wTotalPoint.ToString() + "|" +
                            trainL->wLapCnts.ToString() + "|" +
                            trainL->wAscent.ToString() + "|" +
                            trainL->wDescent.ToString() + "|" +
                            trainL->wAvgCadns.ToString() + "|" +
                            trainL->wBestCadns.ToString() + "|" +
                            trainL->wAvgPower.ToString() + "|" +
                            trainL->wMaxPower.ToString() + "|" +
                            trainL->sMinAlti.ToString() + "|" +
                            trainL->sMaxAlti.ToString() + "|" +
                            trainL->bMultiSport.ToString() + "|" +
                            trainL->cSport1.ToString() + "|" +
                            trainL->cSport2.ToString() + "|" +
                            trainL->cSport3.ToString() + "|" +
                            trainL->cSport4.ToString() + "|" +
                            trainL->cSport5.ToString() + "|" +
                            trainL->dAvgTemp.ToString() + "|" +
                            trainL->dMinTemp.ToString() + "|" +
                            trainL->dMaxTemp.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Variant for the packed big-endian layouts. Before use, every multi-byte field passes
        /// through IPAddress.NetworkToHostOrder, which reverses its bytes on a little-endian host.
        /// Single-byte fields such as heart rates and the multisport index are used as they are.
        /// Speeds are plain hundredths.
        /// </summary>
        public void trackLapFileParse3(int index, int HeadNum)
        {
            DB_TRAIN_HEDAER_Pack1 tLap = new DB_TRAIN_HEDAER_Pack1();
            DB_LAP2_Pack1 Lap = new DB_LAP2_Pack1();

            TrackPoint2_Pack1 TrackP = new TrackPoint2_Pack1();

            add = 3;


            unsafe
            {
                fixed (byte* bPtr = dataBytes)
                {
                    // Marshal.SizeOf of the Pack1 header gives the packed size, which is the size
                    // the bounds check and the first cursor step must use.
                    if (dataBytes.Length < add + Marshal.SizeOf(tLap))
                        return;
                    DB_TRAIN_HEDAER_Pack1* trail = (DB_TRAIN_HEDAER_Pack1*)(bPtr + add);
                    if (trail->bMultiSport == 170)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        // Start and end are swapped to host order before the inclusive count. The
                        // ushort casts keep the low 16 bits of each swapped value.
                        int r = (ushort)IPAddress.NetworkToHostOrder(trail->LAPREC.wEndPt) - (ushort)IPAddress.NetworkToHostOrder(trail->PTREC.wStartPt) + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(Lap) > dataBytes.Length)
                                break;
                            DB_LAP2_Pack1* l = (DB_LAP2_Pack1*)(bPtr + add);
                            DataRow dr = dtTrackLap.NewRow();
                            dr[0] = index.ToString();
                            // The lap number also uses the swapped start index; without the swap,
                            // the value would be read with its bytes reversed.
                            dr[1] = (i + 1 + IPAddress.NetworkToHostOrder(trail->PTREC.wStartPt)).ToString();

                            // Times are in tenths, and the same static tempTime sums them in
                            // seconds.
                            tempTime = tempTime + (IPAddress.NetworkToHostOrder(l->lTotalTime)/ 10.00);
                            dr[2] = tempTime;
                            dr[3] = IPAddress.NetworkToHostOrder(l->lTotalTime) / 10.00;

                            dr[4] = IPAddress.NetworkToHostOrder(l->lTotalDistance).ToString();
                            // Calories, cadence and power are swapped as 16-bit values through a
                            // short cast. Raw bytes 0x01 0x2C in memory become 300.
                            dr[5] = IPAddress.NetworkToHostOrder((short)l->wCalory).ToString();

                            // Max speed is swapped as a 32-bit value and then read as hundredths.
                            var data = IPAddress.NetworkToHostOrder((int)l->wMaxSpeed);
                 
                            dr[6] =  data / 100.0;
                            dr[7] = l->cMaxHeart.ToString();
                            dr[8] = l->cAvgHeart.ToString();
                            dr[9] = IPAddress.NetworkToHostOrder((int)l->wStartPt).ToString();
                            dr[10] = IPAddress.NetworkToHostOrder((int)l->wEndPt).ToString();
                            dr[11] = IPAddress.NetworkToHostOrder((short)l->wAvgCadns).ToString();
                            dr[12] = IPAddress.NetworkToHostOrder((short)l->wBestCadns).ToString();
                            dr[13] = IPAddress.NetworkToHostOrder((short)l->wAvgPower).ToString();
                            dr[14] = IPAddress.NetworkToHostOrder((short)l->wMaxPower).ToString();
                            dr[15] = IPAddress.NetworkToHostOrder(l->sMinAlti).ToString();
                            dr[16] = IPAddress.NetworkToHostOrder(l->sMaxAlti).ToString();
                            dr[17] = l->cMultiSportIndex.ToString(); //MultiSportIndex

                            dtTrackLap.Rows.Add(dr);

                            add = add + Marshal.SizeOf(Lap);

                            NEWclsDB.dtTrackLapHeads.ImportRow(dr);
                        }
                        dtTrackLap.AcceptChanges();
                    }
                    else if (trail->bMultiSport == 85)
                    {
                        add = add + Marshal.SizeOf(tLap);
                        // In the point branch the count is computed from the swapped values
                        // without the ushort casts.
                        int r = IPAddress.NetworkToHostOrder(trail->LAPREC.wEndPt) - IPAddress.NetworkToHostOrder(trail->PTREC.wStartPt) + 1;

                        for (int i = 0; i < r; i++)
                        {
                            if (add + Marshal.SizeOf(TrackP) > dataBytes.Length)
                                break;
                            TrackPoint2_Pack1* L = (TrackPoint2_Pack1*)(bPtr + add);
                            DataRow dr = dtTrackFile.NewRow();
                            dr[0] = (i + 1).ToString();
                            // Coordinates are swapped and then scaled from millionths of a degree.
                            dr[1] = (IPAddress.NetworkToHostOrder(L->lLatitude) / 1000000.00).ToString();
                            dr[2] = (IPAddress.NetworkToHostOrder(L->lLongitude) / 1000000.00).ToString();
                            // Altitude is swapped as its stored width, so negative altitudes keep
                            // their sign.
                            dr[3] = IPAddress.NetworkToHostOrder(L->nAltitude).ToString();

                            var data = IPAddress.NetworkToHostOrder((int)L->wSpeed);
                            dr[4] = (data / 100.0).ToString(); 

                            dr[5] = L->cHeartRate.ToString();
                            dr[6] = (IPAddress.NetworkToHostOrder(L->wIntervaltime) / 10.0).ToString();
                            dr[7] = index.ToString();

                            dr[8] = IPAddress.NetworkToHostOrder(L->wCadence).ToString();
                            dr[9] = IPAddress.NetworkToHostOrder(L->wPwrCadence).ToString();
                            dr[10] = IPAddress.NetworkToHostOrder(L->wPower).ToString();

                            dtTrackFile.Rows.Add(dr);

                            add = add + Marshal.SizeOf(TrackP);

                            NEWclsDB.dtTrackPoints.ImportRow(dr);
                        }
                        dtTrackFile.AcceptChanges();
                    }
                    else
                    {
                        if (dataBytes.Length < add + Marshal.SizeOf(typeof(DB_TRAIN2_Pack1)))
                            return;
                        DB_TRAIN2_Pack1* trainL = (DB_TRAIN2_Pack1*)(bPtr + add);
                        tempTime = 0;
                        // The summary is converted in place in dataBytes, so after this branch the
                        // buffer holds host-order values. Running this branch a second time on the
                        // same buffer would swap them back.
                        trainL->lTotalTime = IPAddress.NetworkToHostOrder(trainL->lTotalTime);
                        trainL->lTotalDistance = IPAddress.NetworkToHostOrder(trainL->lTotalDistance);
                        trainL->wCalory = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wCalory);
                        trainL->wMaxSpeed = (ushort)IPAddress.NetworkToHostOrder((int)trainL->wMaxSpeed);
                        trainL->wTotalPoint = (uint)IPAddress.NetworkToHostOrder((int)trainL->wTotalPoint);
                        trainL->wLapCnts = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wLapCnts);
                        trainL->wAscent = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wAscent);
                        trainL->wDescent = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wDescent);
                        trainL->wAvgCadns = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wAvgCadns);
                        trainL->wBestCadns = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wBestCadns);
                        trainL->wAvgPower = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wAvgPower);
                        trainL->wMaxPower = (ushort)IPAddress.NetworkToHostOrder((short)trainL->wMaxPower);
                        trainL->sMinAlti = IPAddress.NetworkToHostOrder(trainL->sMinAlti);
                        trainL->sMaxAlti = IPAddress.NetworkToHostOrder(trainL->sMaxAlti);

                        // The same 22-value order as the native DB_TRAIN summary, so dtTrackHead
                        // holds one format for both layouts.
                        dtTrackHead.Rows[HeadNum][1] = trainL->lTotalTime.ToString() + "|" +
                                                        trainL->lTotalDistance.ToString() + "|" +
                                                        trainL->wCalory.ToString() + "|" +
                                                        trainL->wMaxSpeed.ToString() + "|" +
                                                        trainL->cMaxHeart.ToString() + "|" +
                                                        trainL->cAvgHeart.ToString() + "|" +
                                                        trainL->wTotalPoint.ToString() + "|" +
                                                        trainL->wLapCnts.ToString() + "|" +
                                                        trainL->wAscent.ToString() + "|" +
                                                        trainL->wDescent.ToString() + "|" +
                                                        trainL->wAvgCadns.ToString() + "|" +
                                                        trainL->wBestCadns.ToString() + "|" +
                                                        trainL->wAvgPower.ToString() + "|" +
                                                        trainL->wMaxPower.ToString() + "|" +
                                                        trainL->sMinAlti.ToString() + "|" +
                                                        trainL->sMaxAlti.ToString() + "|" +
                                                        trainL->bMultiSport.ToString() + "|" +
                                                        trainL->cSport1.ToString() + "|" +
                                                        trainL->cSport2.ToString() + "|" +
                                                        trainL->cSport3.ToString() + "|" +
                                                        trainL->cSport4.ToString() + "|" +
                                                        trainL->cSport5.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Sends the header request, then reads dataBytes as a run of 24-byte record headers
        /// starting at offset 3 and rebuilds dtTrackHead with one row per header. When ComSend
        /// fails it returns false and leaves dtTrackHead as it was.
        /// </summary>
        public bool GetTrackHeader()
        {
            // Fixed command packet. Its last byte, 0x79, equals the XOR of the three bytes between
            // the lead byte and it (0x00 ^ 0x01 ^ 0x78), which is the rule StartTrainMode
            // computes.
            byte[] bytes1 = { 0x02, 0x00, 0x01, 0x78, 0x79 };
            GH505.clsBackend backend = new GH505.clsBackend();
            if (backend.ComSend(bytes1, 24))
            {
                // The record count comes from the buffer length less one, so a 49-byte buffer
                // gives (49 - 1) / 24 = 2 headers.
                int r = (dataBytes.Length - 1) / 24;
                // A new table replaces the old one, so rows from an earlier read are dropped, and
                // HeadNum values used by the parsers refer to this read's order.
                dtTrackHead = new DataTable();
                dtTrackHead.Columns.Add("Header");
                dtTrackHead.Columns.Add("HeaderDetails");

                // add is an instance field shared with the parse methods, so it is reset here.
                add = 3;
                for (int i = 0; i < r; i++)
                {
                    DataRow dr2;
                    dr2 = dtTrackHead.NewRow();
                    // Byte 0 of each header is added to 2000 to form the year.
                    int year = 2000 + Convert.ToInt32(dataBytes[0 + add]);
                    // Date and time parts are joined without zero padding. The trailing number
                    // comes from BitConverter.ToInt16 at bytes 22 and 23, which follows the host's
                    // byte order, while every value in column 1 is assembled big-endian by shifts.
                    dr2[0] = year + "-" + dataBytes[1 + add] + "-" + dataBytes[2 + add] + "," +
                                        dataBytes[3 + add] + ":" + dataBytes[4 + add] + ":" + dataBytes[5 + add] + "," + BitConverter.ToInt16(dataBytes, 22 + add);

                    // Column 1 joins seven numbers with '|': two four-byte values from bytes 6 to
                    // 9 and 10 to 13, two two-byte values, two single bytes, and a last two-byte
                    // value from bytes 20 and 21.
                    dr2[1] = (dataBytes[6 + add] << 24 | dataBytes[7 + add] << 16 | dataBytes[8 + add] << 8 | dataBytes[9 + add]) + "|" +
                             (dataBytes[10 + add] << 24 | dataBytes[11 + add] << 16 | dataBytes[12 + add] << 8 | dataBytes[13 + add]) + "|" +
                             (dataBytes[14 + add] << 8 | dataBytes[15 + add]) + "|" +
                             (dataBytes[16 + add] << 8 | dataBytes[17 + add]) + "|" +
                             dataBytes[18 + add] + "|" +
                             dataBytes[19 + add] + "|" +
                             (dataBytes[20 + add] << 8 | dataBytes[21 + add]);

                    dtTrackHead.Rows.Add(dr2);

                    // Each header occupies exactly 24 bytes, and the cursor steps past it.
                    add = add + 24;
                }
                dtTrackHead.AcceptChanges();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reverses byte order inside a four-byte group in place, swapping the outer pair and then
        /// the inner pair, so 1 2 3 4 becomes 4 3 2 1. It returns the same array it was given, or
        /// null if any exception is raised.
        /// </summary>
        private static byte[] ReverseBytes(byte[] inArray)
        {
            byte temp;
            int highCtr = 4;

            try
            {
                for (int ctr = 0; ctr < inArray.Length / 4; ctr += 4)
                {
                    int highctr = highCtr;
                    for (int innerCtr = ctr; innerCtr < ctr + 2; innerCtr++)
                    {
                        temp = inArray[innerCtr];
                        inArray[innerCtr] = inArray[highctr - 1];
                        inArray[highctr - 1] = temp;
                        highctr--;
                    }
                    highCtr += 4;
                }
                return inArray;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Reads the device configuration and returns one of its counters chosen by type: 1, 2 and
        /// 3 pick countWay, countActivity and countRoute. When the configuration cannot be read,
        /// the fixed value 118 is returned instead.
        /// </summary>
        public int checkDataCount(int type)
        {
            bool ret;
            GH505.clsBackend backend = new GH505.clsBackend();
            ret = backend.GetCofiguration();
            if (ret == true)
            {
                // Any type outside 1 to 3 falls to PCroute, so 0, 4 and -1 all give the same
                // result.
                if (type == 1)
                    return Convert.ToInt16(backend.objSysConfigGH.countWay);
                else if (type == 2)
                    return Convert.ToInt16(backend.objSysConfigGH.countActivity);
                else if (type == 3)
                    return Convert.ToInt16(backend.objSysConfigGH.countRoute);
                else return Convert.ToInt16(backend.objSysConfigGH.PCroute);
            }
            else
                return 118;
        }

        /// <summary>
        /// Builds a point packet for points sPoints up to but not including ePoints from
        /// dsActDetails. It carries the record date but no summary values. Each 15-byte point
        /// carries latitude, longitude and altitude, and its speed, heart rate and interval bytes
        /// are zero.
        /// </summary>
        public bool trackPointsUpload(int sPoints, int ePoints, DateTime dtTrackName)
        {
            // len counts the command byte, 26 header bytes and 15 bytes per point, but not the
            // lead byte, the two length bytes or the trailing checksum; the array adds 4 for
            // those. For 10 points len is 177 and the array has 181 bytes, with points at 30 to
            // 179 and the checksum at 180.
            int len = ((ePoints - sPoints) * 15) + 26 + 1;
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);

            // A chunk starting at point 0 is marked 0x90 and any later chunk 0x91, so the first
            // part of a record can be told apart from its continuations.
            if (sPoints == 0)
                Track[3] = 0x90;
            else
                Track[3] = 0x91;

            // Date and time take one byte each, with the year stored as an offset from 2000.
            Track[4] = (byte)(dtTrackName.Year - 2000);
            Track[5] = (byte)dtTrackName.Month;
            Track[6] = (byte)dtTrackName.Day;
            Track[7] = (byte)dtTrackName.Hour;
            Track[8] = (byte)dtTrackName.Minute;
            Track[9] = (byte)dtTrackName.Second;

            // Bytes 10 to 23, where the other builders put summary values, are set to zero in this
            // packet.
            for (int i = 6; i < 20; i++)
                Track[i + 4] = 0x00;

            // Bytes 24 and 25 hold the dsActDetails row count, the record's total points. Bytes 26
            // to 29 hold the chunk's first and last point index; ePoints - 1 makes the last index
            // inclusive.
            clsSendData.IntToBytes(dsActDetails.Rows.Count, out Track[24], out Track[25]);
            clsSendData.IntToBytes(sPoints, out Track[26], out Track[27]);
            clsSendData.IntToBytes(ePoints - 1, out Track[28], out Track[29]);

            int j = 30;
            for (int i = sPoints; i < ePoints; i++)
            {
                // getLatLon turns a decimal-degree string into millionths, so "23.5" is sent as
                // 23500000 in four bytes.
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                // Only the integer part of the altitude string is sent, so "123.9" becomes 123.
                // sysGerman chooses whether '.' or ',' splits it, so the flag has to match how the
                // value was formatted.
                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);

                for (int k = 10; k < 15; k++)
                    Track[k + j] = 0x00;

                j = j + 15;
            }
            // The checksum is computed over the whole array while its last byte is still zero,
            // then stored there. dataBytes then holds the finished packet.
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        #region DB--------->PC Track Points

        /// <summary>
        /// Like trackPointsUpload, but it fills the summary area from row 0 of dsActivity and sends
        /// full points. Each 15-byte point carries latitude, longitude, altitude, speed, heart rate
        /// and interval from dsActDetails.
        /// </summary>
        public bool trackPointsUploadDB(int sPoints, int ePoints, DateTime dtTrackName)
        {
            int len = ((ePoints - sPoints) * 15) + 26 + 1;
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);

            if (sPoints == 0)
                Track[3] = 0x90;
            else
                Track[3] = 0x91;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            // Column 3 of row 0 is the duration. A plain number without colons is taken as is.
            // Otherwise it is read as hours:minutes:seconds and converted to tenths of a second,
            // so "1:02:03" gives (3600 + 120 + 3) * 10 = 37230.
            string strTime = dsActivity.Rows[0][3].ToString();
            string[] strDur = strTime.Split(':');

            int timeDur;
            if (strDur.Length == 1)
                timeDur = Convert.ToInt32(strDur[0]);
            else
                timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10;

            // Bytes 10 to 13 take the duration, and bytes 14 to 17 the distance from column 4,
            // each as four bytes.
            clsSendData.IntToBytes(timeDur,
            out Track[6 + i], out Track[7 + i], out Track[8 + i], out Track[9 + i]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][4]),
            out Track[10 + i], out Track[11 + i], out Track[12 + i], out Track[13 + i]);

            // These two calls use absolute offsets: bytes 18 and 19 get column 5, and bytes 20 and
            // 21 the encoded max speed from column 6. The two single bytes below land at 22 and
            // 23, because i is 4.
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][5]), out Track[18], out Track[19]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[0][6].ToString()), out Track[20], out Track[21]);

            Track[18 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][7]);
            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][8]);
            // Bytes 24 and 25 take column 9, followed by the chunk's first and inclusive last
            // point index at 26 to 29.
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][9]), out Track[24], out Track[25]);
            clsSendData.IntToBytes(sPoints, out Track[26], out Track[27]);
            clsSendData.IntToBytes(ePoints - 1, out Track[28], out Track[29]);

            int j = 30;
            // i is reused as the row index from here on, so all the offset arithmetic that uses it
            // as 4 must stay before this loop.
            for (i = sPoints; i < ePoints; i++)
            {
                // Each point is laid out in 15 bytes: latitude 0-3, longitude 4-7, altitude 8-9,
                // speed 10-11 through getSpeed, heart rate 12 as one byte, and interval 13-14 in
                // tenths through GetInterval. A speed of "25.5" is sent as 2550, and an interval
                // of "2.5" as 25.
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);


                //Latitude and Longitude

                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);
                
                //Altitude

                clsSendData.IntToBytes(getSpeed(dsActDetails.Rows[i][4].ToString()), out Track[10 + j], out Track[11 + j]);
                //Speed

                Track[12 + j] = (byte)Convert.ToInt32(dsActDetails.Rows[i][5]);
                //Heartrate

                clsSendData.IntToBytes(GetInterval(dsActDetails.Rows[i][6].ToString()), out Track[13 + j], out Track[14 + j]);
                //interval time

                j = j + 15;
            }
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// Same packet as trackPointsUploadDB, but the summary values come from column 1 of
        /// dsActivity rows 2 to 8. That column is the value column of an item/value list ordered
        /// like trackGrid's fallback: duration, distance, calories, max speed, max and average
        /// heart rate, and point count.
        /// </summary>
        public bool trackPointsUploadAct(int sPoints, int ePoints, DateTime dtTrackName)
        {
            int len = ((ePoints - sPoints) * 15) + 26 + 1;
            byte[] Track = new byte[len + 4];

            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);

            if (sPoints == 0)
                Track[3] = 0x90;
            else
                Track[3] = 0x91;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            // Here the duration must be in hours:minutes:seconds form with whole seconds. Unlike
            // trackPointsUploadDB, a plain number is not accepted.
            string strTime = dsActivity.Rows[2][1].ToString();
            string[] strDur = strTime.Split(':');
            int timeDur = (((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10);
            clsSendData.IntToBytes(timeDur,
            out Track[6 + i], out Track[7 + i], out Track[8 + i], out Track[9 + i]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[3][1]),
            out Track[10 + i], out Track[11 + i], out Track[12 + i], out Track[13 + i]);

            // Absolute offsets as in trackPointsUploadDB: calories at 18-19, max speed at 20-21,
            // then single bytes at 22 and 23.
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[4][1]), out Track[18], out Track[19]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[5][1].ToString()), out Track[20], out Track[21]);

            Track[18 + i] = (byte)Convert.ToInt32(dsActivity.Rows[6][1]);
            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[7][1]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[8][1]), out Track[24], out Track[25]);
            clsSendData.IntToBytes(sPoints, out Track[26], out Track[27]);
            clsSendData.IntToBytes(ePoints - 1, out Track[28], out Track[29]);

            int j = 30;
            for (i = sPoints; i < ePoints; i++)
            {
                // Same 15-byte point layout as trackPointsUploadDB, starting at byte 30.
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                //Latitude and Longitude

                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);
                //Altitude

                clsSendData.IntToBytes(getSpeed(dsActDetails.Rows[i][4].ToString()), out Track[10 + j], out Track[11 + j]);
                //Speed

                Track[12 + j] = (byte)Convert.ToInt32(dsActDetails.Rows[i][5]);
                //Heartrate

                clsSendData.IntToBytes(GetInterval(dsActDetails.Rows[i][6].ToString()), out Track[13 + j], out Track[14 + j]);
                //interval time

                j = j + 15;
            }

            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// Builds a fixed-size 0x90 packet with the record date, a 1 at byte 10, and the
        /// dsActDetails row count at bytes 29-30 and again at 55-56. Every other body byte is zero,
        /// so no lap values are carried.
        /// </summary>
        public bool trackPointsUpload2Lap(DateTime dtTrackName)
        {
            // len 54 gives a 58-byte array: the lead byte, two length bytes, the command, 53 body
            // bytes, and the checksum at index 57.
            int len = 54;
            byte[] Track = new byte[len + 4];

            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x90;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            Track[i + 6] = 1;
            for (int j = 7; j < 25; j++)
                Track[j + i] = 0x00;

            clsSendData.IntToBytes(dsActDetails.Rows.Count, out Track[25 + i], out Track[26 + i]);
            
            // i jumps to 35 for the second part. Bytes 31 to 34 are never written and stay zero.
            i = 35;
            for(int j=0;j<18;j++)
                Track[j + i] = 0x00;

            Track[18 + i] = 0;
            Track[19 + i] = 0;
            clsSendData.IntToBytes(dsActDetails.Rows.Count, out Track[20 + i], out Track[21 + i]);

            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// The 0x91 point packet that goes with trackPointsUpload2Lap. It has the same date, flag
        /// and count layout, then the chunk's first and inclusive last index at bytes 31-34. The
        /// 15-byte points start at byte 35 and carry only latitude, longitude and altitude.
        /// </summary>
        public bool trackPointsUpload2(int sPoints, int ePoints, DateTime dtTrackName)
        {
            // The header is 31 bytes here instead of 26. For 5 points len is 75 + 32 = 107, and
            // the array has 111 bytes, with points at 35 to 109 and the checksum at 110.
            int len = ((ePoints - sPoints) * 15) + 31 + 1;
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            // Always 0x91, even for a chunk starting at point 0, because the 0x90 header is sent
            // by trackPointsUpload2Lap.
            Track[3] = 0x91;

            int i=4,j;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i+1] = (byte)dtTrackName.Month;
            Track[i+2] = (byte)dtTrackName.Day;
            Track[i+3] = (byte)dtTrackName.Hour;
            Track[i+4] = (byte)dtTrackName.Minute;
            Track[i+5] = (byte)dtTrackName.Second;

            Track[i+6] = 1;
            for (j = 7; j < 25; j++)
                Track[j + i] = 0x00;

            clsSendData.IntToBytes(dsActDetails.Rows.Count, out Track[25 + i], out Track[26 + i]);
            clsSendData.IntToBytes(sPoints, out Track[27 + i], out Track[28 + i]);
            clsSendData.IntToBytes(ePoints - 1, out Track[29 + i], out Track[30 + i]);

            j = 35;
            for (int k = sPoints; k < ePoints; k++)
            {
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[k][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[k][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                //Latitude and Longitude

                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[k][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[k][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);

                // The speed, heart-rate and interval bytes of each point are left zero.
                for (int l = 10; l < 15; l++)
                    Track[l + j] = 0x00;

                j = j + 15;
            }
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// Builds a 0x91 lap packet for dtTrackLap rows sLap up to eLap: the saved summary header
        /// followed by one binary lap record per row. Records are big-endian DB_LAP2_Pack1 when
        /// clsDB.divLgnName625XT is set and native-order DB_LAP otherwise. On any exception it
        /// shows a message, appends the error to errFile.log and returns false, leaving dataBytes
        /// unchanged.
        /// </summary>
        public  bool trackPointsUploadDB2Lap(int sLap, int eLap)
        {
            int HeaderSize, LapSize;

            // Sizes are chosen by clsDB.divMorePoints, while the layout written below is chosen by
            // clsDB.divLgnName625XT. The two flags must describe the same device, or records would
            // be written at offsets that do not match their size.
            if (clsDB.divMorePoints)
            {
                DB_TRAIN_HEDAER_Pack1 tLap = new DB_TRAIN_HEDAER_Pack1();
                DB_LAP2_Pack1 Lap = new DB_LAP2_Pack1();

                HeaderSize = Marshal.SizeOf(tLap);
                LapSize = Marshal.SizeOf(Lap);
            }
            else
            {
                DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
                DB_LAP Lap = new DB_LAP();

                HeaderSize = Marshal.SizeOf(tLap);
                LapSize = Marshal.SizeOf(Lap);
            }

            // len counts the command byte, one header and eLap - sLap lap records. sLap 0 with
            // eLap 3 gives three records.
            int len = 1 + HeaderSize + (LapSize * (eLap - sLap));

            byte[] Track = new byte[len + 4];

            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x91;

            // Offset 4 is the first byte after the lead, the length and the command.
            int i = 3 + 1;//Header
            int time;
            try
            {
                unsafe
                {
                    if (clsDB.divLgnName625XT)
                    {
                        fixed (byte* bPtr = Track)
                        {
                            // The header is copied from trainHeaderMore, which the packed summary
                            // in trackPointsUploadDB2Hdr fills. If that summary was not built for
                            // this record, the header of an older one is sent.
                            DB_TRAIN_HEDAER_Pack1* Header = (DB_TRAIN_HEDAER_Pack1*)(bPtr + i);
                            *Header = trainHeaderMore;
                            i = i + HeaderSize;
                            // Only the start and end indices are replaced. They are swapped to
                            // big-endian with the same NetworkToHostOrder call the parser uses to
                            // read them, and the parser's inclusive count then yields eLap - sLap
                            // records.
                            Header->PTREC.wStartPt = IPAddress.NetworkToHostOrder(sLap);
                            Header->LAPREC.wEndPt = IPAddress.NetworkToHostOrder(eLap - 1);

                            for (int m = sLap; m < eLap; m++)
                            {
                                DB_LAP2_Pack1* Laps = (DB_LAP2_Pack1*)(bPtr + i);

                                // AccruedTime and TotalTime are parsed as TimeSpan strings and
                                // sent in tenths of a second. "0:02:03" is 123 seconds and is sent
                                // as 1230. Convert.ToInt32 rounds any fraction to whole seconds
                                // first.
                                string strTime = dtTrackLap.Rows[m]["AccruedTime"].ToString();
                                time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                                Laps->lAccruedTime = IPAddress.NetworkToHostOrder(time * 10);

                                strTime = dtTrackLap.Rows[m]["TotalTime"].ToString();
                                time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                                Laps->lTotalTime = IPAddress.NetworkToHostOrder(time * 10);

                                // Distance is truncated to an integer by the int cast before the
                                // swap.
                                Laps->lTotalDistance = IPAddress.NetworkToHostOrder((int)Convert.ToDouble(dtTrackLap.Rows[m]["totalDistance"].ToString()));
                                Laps->wCalory = (ushort)IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackLap.Rows[m]["calory"]));

                                // Max speed is sent in hundredths, so 25.5 is sent as 2550, then
                                // swapped to big-endian as a 32-bit value.
                                int maxSpeed = Convert.ToInt32(Convert.ToDouble(dtTrackLap.Rows[m]["MaxSpeed"]) * 100);
                                Laps->wMaxSpeed = (uint)IPAddress.NetworkToHostOrder(maxSpeed);

                                // Heart rates are single bytes and need no swap. Convert.ToByte
                                // throws above 255, and that ends in the catch below.
                                Laps->cMaxHeart = Convert.ToByte(dtTrackLap.Rows[m]["MaxHR"]);
                                Laps->cAvgHeart = Convert.ToByte(dtTrackLap.Rows[m]["AvgHR"]);
                                Laps->wStartPt = (uint)IPAddress.NetworkToHostOrder(Convert.ToInt32(dtTrackLap.Rows[m]["startIndex"]));
                                Laps->wEndPt = (uint)IPAddress.NetworkToHostOrder(Convert.ToInt32(dtTrackLap.Rows[m]["endIndex"]));
                                Laps->wAvgCadns = (ushort)IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackLap.Rows[m]["AvgCadence"]));
                                Laps->wBestCadns = (ushort)IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackLap.Rows[m]["BestCadence"]));
                                Laps->wAvgPower = (ushort)IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackLap.Rows[m]["AvgPower"]));
                                Laps->wMaxPower = (ushort)IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackLap.Rows[m]["MaxPower"]));
                                // Altitudes are truncated to whole metres and narrowed to a 16-bit
                                // value before the swap.
                                Laps->sMinAlti = IPAddress.NetworkToHostOrder((short)Convert.ToDouble(dtTrackLap.Rows[m]["MinAltitude"]));
                                Laps->sMaxAlti = IPAddress.NetworkToHostOrder((short)Convert.ToDouble(dtTrackLap.Rows[m]["MaxAltitude"]));
                                Laps->cMultiSportIndex = Convert.ToByte(dtTrackLap.Rows[m]["MultiSportIndex"]);
                                i = i + LapSize;
                            }
                        }
                    }
                    else
                    {
                        fixed (byte* bPtr = Track)
                        {
                            DB_TRAIN_HEDAER* Header = (DB_TRAIN_HEDAER*)(bPtr + i);
                            *Header = trainHeader;
                            i = i + HeaderSize;

                            // In the native layout the indices are stored as 16-bit values without
                            // any swap.
                            Header->PTREC.wStartPt = (ushort)sLap;
                            Header->LAPREC.wEndPt = (ushort)(eLap - 1);

                            for (int m = sLap; m < eLap; m++)
                            {
                                DB_LAP* Laps = (DB_LAP*)(bPtr + i);
                                
                                string strTime = dtTrackLap.Rows[m]["AccruedTime"].ToString();
                                time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                                // Same tenths-of-a-second encoding as in the packed branch, in
                                // native byte order.
                                Laps->lAccruedTime = time * 10;

                                strTime = dtTrackLap.Rows[m]["TotalTime"].ToString();
                                time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                                Laps->lTotalTime = time * 10;

                                Laps->lTotalDistance = Convert.ToInt32(Convert.ToDouble(dtTrackLap.Rows[m]["totalDistance"].ToString()));
                                Laps->wCalory = Convert.ToUInt16(dtTrackLap.Rows[m]["calory"]);
                                // Convert.ToUInt16 throws for values outside 0 to 65535, and the
                                // catch below turns that into a false return.
                                Laps->wMaxSpeed = Convert.ToUInt16(Convert.ToDouble(dtTrackLap.Rows[m]["MaxSpeed"]) * 100);
                                Laps->cMaxHeart = Convert.ToByte(dtTrackLap.Rows[m]["MaxHR"]);
                                Laps->cAvgHeart = Convert.ToByte(dtTrackLap.Rows[m]["AvgHR"]);
                                Laps->wStartPt = Convert.ToUInt16(dtTrackLap.Rows[m]["startIndex"]);
                                Laps->wEndPt = Convert.ToUInt16(dtTrackLap.Rows[m]["endIndex"]);
                                Laps->wAvgCadns = Convert.ToUInt16(dtTrackLap.Rows[m]["AvgCadence"]);
                                Laps->wBestCadns = Convert.ToUInt16(dtTrackLap.Rows[m]["BestCadence"]);
                                Laps->wAvgPower = Convert.ToUInt16(dtTrackLap.Rows[m]["AvgPower"]);
                                Laps->wMaxPower = Convert.ToUInt16(dtTrackLap.Rows[m]["MaxPower"]);
                                Laps->sMinAlti = Convert.ToInt16(Convert.ToDouble(dtTrackLap.Rows[m]["MinAltitude"]));
                                Laps->sMaxAlti = Convert.ToInt16(Convert.ToDouble(dtTrackLap.Rows[m]["MaxAltitude"]));

                                Laps->cMultiSportIndex = Convert.ToByte(dtTrackLap.Rows[m]["MultiSportIndex"]);

                                i = i + LapSize;
                            }
                        }
                    }

                    // The checksum is set only after every record is written, and dataBytes is
                    // replaced only when the whole build succeeded.
                    Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
                    dataBytes = Track;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unparsable time string or an out-of-range value, is
                // shown to the user and appended with a timestamp to errFile.log in the
                // application folder.
                DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the 0x90 summary packet of the record held in dtTrackLap and dtTrackFile, dated
        /// dtTrackName: DB_TRAIN2_Pack1 (network order) for the GH-625XT, otherwise DB_TRAIN. Its
        /// header part is kept in trainHeader / trainHeaderMore, which the lap and point packets
        /// copy.
        /// </summary>
        public bool trackPointsUploadDB2Hdr(DateTime dtTrackName)
        {
            if (clsDB.divLgnName625XT)
                return trackPointsUploadHdr(dtTrackName, typeof(DB_TRAIN2_Pack1));
            return trackPointsUploadHdr(dtTrackName, typeof(DB_TRAIN));
        }

        /// <summary>
        /// The same summary packet as DB_TRAIN2, with temperatures, for the 1000/580P/580B.
        /// </summary>
        public bool trackPointsUploadDB2Hdr2(DateTime dtTrackName)
        {
            return trackPointsUploadHdr(dtTrackName, typeof(DB_TRAIN2));
        }

        /// <summary>
        /// Totals dtTrackLap and dtTrackFile, writes the totals through a pointer into a new array
        /// in the layout named by summary, and keeps the leading header part. The header goes to
        /// trainHeaderMore for the packed layout and to trainHeader for the two native layouts, so
        /// the lap and point builders can copy it.
        /// </summary>
        private bool trackPointsUploadHdr(DateTime dtTrackName, Type summary)
        {
            // len is the command byte plus the summary struct. The array adds the lead byte, two
            // length bytes and the checksum, and the struct is written from byte 4.
            int len = 1 + Marshal.SizeOf(summary);
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x90;
            try
            {
                // Totals over the laps: times in tenths of a second, maxima, and averages of the
                // lap averages.
                int laps = dtTrackLap.Rows.Count, time = 0, dist = 0, cal = 0, maxHR = 0, avgHR = 0, avgCad = 0, bestCad = 0, avgPwr = 0, maxPwr = 0;
                // Minimum and maximum start at the opposite extremes so that the first lap sets
                // them. With no laps, the altitudes stay at 32767 and -32768 and are sent like
                // that.
                int minAlt = short.MaxValue, maxAlt = short.MinValue, ascent = 0, descent = 0, avgTemp = 0, minTemp = short.MaxValue, maxTemp = short.MinValue;
                double maxSpeed = 0;
                // A lap table without the AvgTemp column, or a lap with an empty AvgTemp, adds
                // nothing to the temperature totals.
                bool temps = dtTrackLap.Columns.Contains("AvgTemp");
                foreach (DataRow lap in dtTrackLap.Rows)
                {
                    // TotalTime strings are summed in tenths, so laps of "0:01:00" and "0:01:30"
                    // give 600 + 900 = 1500.
                    time += Convert.ToInt32(TimeSpan.Parse(lap["TotalTime"].ToString()).TotalSeconds) * 10;
                    dist += Convert.ToInt32(Convert.ToDouble(lap["totalDistance"].ToString()));
                    cal += Convert.ToInt32(lap["calory"]);
                    maxSpeed = Math.Max(maxSpeed, Convert.ToDouble(lap["MaxSpeed"]));
                    maxHR = Math.Max(maxHR, Convert.ToInt32(lap["MaxHR"]));
                    // Averages are sums divided by the lap count afterwards. Average heart rates
                    // of 140 and 151 give 291 / 2 = 145 by integer division.
                    avgHR += Convert.ToInt32(lap["AvgHR"]);
                    avgCad += Convert.ToInt32(lap["AvgCadence"]);
                    bestCad = Math.Max(bestCad, Convert.ToInt32(lap["BestCadence"]));
                    avgPwr += Convert.ToInt32(lap["AvgPower"]);
                    maxPwr = Math.Max(maxPwr, Convert.ToInt32(lap["MaxPower"]));
                    minAlt = Math.Min(minAlt, (int)Convert.ToDouble(lap["MinAltitude"]));
                    maxAlt = Math.Max(maxAlt, (int)Convert.ToDouble(lap["MaxAltitude"]));
                    if (temps && lap["AvgTemp"].ToString() != "")
                    {
                        avgTemp += (int)(Convert.ToDouble(lap["AvgTemp"]) * 10);
                        minTemp = Math.Min(minTemp, (int)(Convert.ToDouble(lap["MinTemp"]) * 10));
                        maxTemp = Math.Max(maxTemp, (int)(Convert.ToDouble(lap["MaxTemp"]) * 10));
                    }
                }
                if (laps > 0)
                {
                    // avgTemp is divided by all laps, including any that had no temperature. When
                    // there are no laps, every average is skipped and stays at its sum of zero.
                    avgHR /= laps; avgCad /= laps; avgPwr /= laps; avgTemp /= laps;
                }
                // If no lap gave a temperature, minTemp is still above maxTemp, and both are sent
                // as 0.
                if (minTemp > maxTemp)
                    minTemp = maxTemp = 0;
                // Ascent and descent sum the truncated step between consecutive points. Altitudes
                // of 100, 102.7 and 101 give a rise of 2.7, counted as 2 in ascent, then a fall of
                // 1.7, counted as 1 in descent.
                for (int m = 1; m < dtTrackFile.Rows.Count; m++)
                {
                    double rise = Convert.ToDouble(dtTrackFile.Rows[m]["Altitude"]) - Convert.ToDouble(dtTrackFile.Rows[m - 1]["Altitude"]);
                    if (rise > 0)
                        ascent += (int)rise;
                    else
                        descent -= (int)rise;
                }
                unsafe
                {
                    fixed (byte* bPtr = Track)
                    {
                        // Fields not set in the packed branch, such as the sport bytes, stay zero
                        // because the array is new.
                        if (summary == typeof(DB_TRAIN2_Pack1))
                        {
                            DB_TRAIN2_Pack1* trainL = (DB_TRAIN2_Pack1*)(bPtr + 4);
                            trainL->bYear = (byte)(dtTrackName.Year - 2000);
                            trainL->bMonth = (byte)dtTrackName.Month;
                            trainL->bDay = (byte)dtTrackName.Day;
                            trainL->bHour = (byte)dtTrackName.Hour;
                            trainL->bMinute = (byte)dtTrackName.Minute;
                            trainL->bSecond = (byte)dtTrackName.Second;
                            // Every multi-byte value is swapped to big-endian. Heart rates are
                            // single bytes and are written as they are.
                            trainL->wTotalPoint = (uint)IPAddress.NetworkToHostOrder(dtTrackFile.Rows.Count);
                            trainL->lTotalTime = IPAddress.NetworkToHostOrder(time);
                            trainL->lTotalDistance = IPAddress.NetworkToHostOrder(dist);
                            trainL->wLapCnts = (ushort)IPAddress.NetworkToHostOrder((short)laps);
                            trainL->wCalory = (ushort)IPAddress.NetworkToHostOrder((short)cal);
                            // Max speed is sent in hundredths, so 25.5 becomes 2550.
                            trainL->wMaxSpeed = (uint)IPAddress.NetworkToHostOrder(Convert.ToInt32(maxSpeed * 100));
                            trainL->cMaxHeart = (byte)maxHR;
                            trainL->cAvgHeart = (byte)avgHR;
                            trainL->wAscent = (ushort)IPAddress.NetworkToHostOrder((short)ascent);
                            trainL->wDescent = (ushort)IPAddress.NetworkToHostOrder((short)descent);
                            trainL->sMinAlti = IPAddress.NetworkToHostOrder((short)minAlt);
                            trainL->sMaxAlti = IPAddress.NetworkToHostOrder((short)maxAlt);
                            trainL->wAvgCadns = (ushort)IPAddress.NetworkToHostOrder((short)avgCad);
                            trainL->wBestCadns = (ushort)IPAddress.NetworkToHostOrder((short)bestCad);
                            trainL->wAvgPower = (ushort)IPAddress.NetworkToHostOrder((short)avgPwr);
                            trainL->wMaxPower = (ushort)IPAddress.NetworkToHostOrder((short)maxPwr);
                            // The header part is read back from the buffer after writing, so
                            // trainHeaderMore holds the big-endian bytes exactly as they are sent.
                            trainHeaderMore = *(DB_TRAIN_HEDAER_Pack1*)(bPtr + 4);
                        }
                        else
                        {
                            // DB_TRAIN and DB_TRAIN2 begin with the header's layout.
                            DB_TRAIN_HEDAER* head = (DB_TRAIN_HEDAER*)(bPtr + 4);
                            // The header fields are written through a DB_TRAIN_HEDAER pointer, and
                            // the summary-specific fields below through a cast of the same
                            // address.
                            head->bYear = (byte)(dtTrackName.Year - 2000);
                            head->bMonth = (byte)dtTrackName.Month;
                            head->bDay = (byte)dtTrackName.Day;
                            head->bHour = (byte)dtTrackName.Hour;
                            head->bMinute = (byte)dtTrackName.Minute;
                            head->bSecond = (byte)dtTrackName.Second;
                            head->wTotalPoint = (ushort)dtTrackFile.Rows.Count;
                            head->lTotalTime = time;
                            head->lTotalDistance = dist;
                            head->wLapCnts = (ushort)laps;
                            // DB_TRAIN2 carries temperatures in tenths and DB_TRAIN has none.
                            // Convert.ToUInt16 on the DB_TRAIN branch throws when maxSpeed * 100
                            // exceeds 65535, which ends in the catch.
                            if (summary == typeof(DB_TRAIN2))
                            {
                                DB_TRAIN2* trainL = (DB_TRAIN2*)head;
                                trainL->wCalory = (ushort)cal;
                                trainL->wMaxSpeed = Convert.ToUInt32(maxSpeed * 100);
                                trainL->cMaxHeart = (byte)maxHR;
                                trainL->cAvgHeart = (byte)avgHR;
                                trainL->wAscent = (ushort)ascent;
                                trainL->wDescent = (ushort)descent;
                                trainL->sMinAlti = (short)minAlt;
                                trainL->sMaxAlti = (short)maxAlt;
                                trainL->wAvgCadns = (ushort)avgCad;
                                trainL->wBestCadns = (ushort)bestCad;
                                trainL->wAvgPower = (ushort)avgPwr;
                                trainL->wMaxPower = (ushort)maxPwr;
                                trainL->dAvgTemp = (short)avgTemp;
                                trainL->dMinTemp = (short)minTemp;
                                trainL->dMaxTemp = (short)maxTemp;
                            }
                            else
                            {
                                DB_TRAIN* trainL = (DB_TRAIN*)head;
                                trainL->wCalory = (ushort)cal;
                                trainL->wMaxSpeed = Convert.ToUInt16(maxSpeed * 100);
                                trainL->cMaxHeart = (byte)maxHR;
                                trainL->cAvgHeart = (byte)avgHR;
                                trainL->wAscent = (ushort)ascent;
                                trainL->wDescent = (ushort)descent;
                                trainL->sMinAlti = (short)minAlt;
                                trainL->sMaxAlti = (short)maxAlt;
                                trainL->wAvgCadns = (ushort)avgCad;
                                trainL->wBestCadns = (ushort)bestCad;
                                trainL->wAvgPower = (ushort)avgPwr;
                                trainL->wMaxPower = (ushort)maxPwr;
                            }
                            // Copying *head saves only the leading header part, with the date,
                            // point count, time, distance and lap count already filled in.
                            trainHeader = *head;
                        }
                    }
                }
                Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
                dataBytes = Track;
            }
            catch (Exception ex)
            {
                // Unlike the other binary builders, this one only logs the error and shows no
                // message box.
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Native-order lap packet using DB_LAP2 records, which add temperatures. The header comes
        /// from trainHeader, so the DB_TRAIN2 summary from trackPointsUploadDB2Hdr2 must have been
        /// built for this record first.
        /// </summary>
        public bool trackPointsUploadDB2Lap2(int sLap, int eLap)
        {
            DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
            DB_LAP2 Lap = new DB_LAP2();

            // len counts the command byte, one native header and eLap - sLap DB_LAP2 records.
            int len = 1 + Marshal.SizeOf(tLap) + (Marshal.SizeOf(Lap) * (eLap - sLap));

            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x91;

            int i = 3 + 1;//Header

            try
            {
                unsafe
                {
                    fixed (byte* bPtr = Track)
                    {
                        DB_TRAIN_HEDAER* Header = (DB_TRAIN_HEDAER*)(bPtr + i);
                        *Header = trainHeader;
                        // Start and end indices are native 16-bit values. The parser's inclusive
                        // count turns them back into eLap - sLap laps.
                        Header->PTREC.wStartPt = (ushort)sLap;
                        Header->LAPREC.wEndPt = (ushort)(eLap - 1);

                        i = i + Marshal.SizeOf(tLap);

                        for (int m = sLap; m < eLap; m++)
                        {
                            DB_LAP2* Laps = (DB_LAP2*)(bPtr + i);


                            string strTime = dtTrackLap.Rows[m]["AccruedTime"].ToString();
                            int time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                            Laps->lAccruedTime = time * 10;

                            strTime = dtTrackLap.Rows[m]["TotalTime"].ToString();
                            time = Convert.ToInt32(TimeSpan.Parse(strTime).TotalSeconds);
                            Laps->lTotalTime = time * 10;

                            Laps->lTotalDistance = Convert.ToInt32(Convert.ToDouble(dtTrackLap.Rows[m]["totalDistance"].ToString()));
                            Laps->wCalory = Convert.ToUInt16(dtTrackLap.Rows[m]["calory"]);
                            // Max speed is sent as hundredths in a 32-bit field, so 25.5 becomes
                            // 2550.
                            Laps->wMaxSpeed = Convert.ToUInt32(Convert.ToDouble(dtTrackLap.Rows[m]["MaxSpeed"]) * 100);
                            Laps->cMaxHeart = Convert.ToByte(dtTrackLap.Rows[m]["MaxHR"]);
                            Laps->cAvgHeart = Convert.ToByte(dtTrackLap.Rows[m]["AvgHR"]);

                            Laps->wStartPt = Convert.ToUInt16(dtTrackLap.Rows[m]["startIndex"]);
                            Laps->wEndPt = Convert.ToUInt16(dtTrackLap.Rows[m]["endIndex"]);
                            Laps->wAvgCadns = Convert.ToUInt16(dtTrackLap.Rows[m]["AvgCadence"]);
                            Laps->wBestCadns = Convert.ToUInt16(dtTrackLap.Rows[m]["BestCadence"]);
                            Laps->wAvgPower = Convert.ToUInt16(dtTrackLap.Rows[m]["AvgPower"]);
                            Laps->wMaxPower = Convert.ToUInt16(dtTrackLap.Rows[m]["MaxPower"]);

                            Laps->sMinAlti = Convert.ToInt16(Convert.ToDouble(dtTrackLap.Rows[m]["MinAltitude"]));
                            Laps->sMaxAlti = Convert.ToInt16(Convert.ToDouble(dtTrackLap.Rows[m]["MaxAltitude"]));

                            Laps->cMultiSportIndex = Convert.ToByte(dtTrackLap.Rows[m]["MultiSportIndex"]);

                            // Temperatures are sent only when the lap table has its temperature
                            // columns, that is, 21 columns from dtTrackLapInt. They go out in
                            // tenths, so 23.5 is sent as 235; otherwise all three are zero.
                            if (dtTrackLap.Columns.Count > 18)
                            {
                                Laps->dAvgTemp = Convert.ToInt16((Convert.ToDouble(dtTrackLap.Rows[m]["AvgTemp"]) * 10));

                                Laps->dMinTemp = Convert.ToInt16((Convert.ToDouble(dtTrackLap.Rows[m]["MinTemp"])*10));
                                Laps->dMaxTemp = Convert.ToInt16((Convert.ToDouble(dtTrackLap.Rows[m]["MaxTemp"])*10));
                            }
                            else
                            {
                                Laps->dAvgTemp =Laps->dMinTemp=Laps->dMaxTemp = 0;
                            }
                            i = i + Marshal.SizeOf(Lap);
                        }
                    }

                    Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
                    dataBytes = Track;
                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one 0x90 packet that carries a record summary from row 0 of dsActivity and a
        /// 22-byte lap record for each dsActivity row. The lap records use the same 22-byte layout
        /// that trackLapFileParse(int, bool) reads: two times, distance, calories, max speed, two
        /// heart-rate bytes and the start and end indices.
        /// </summary>
        public bool trackPointsUploadDB2Lap(DateTime dtTrackName)
        {
            // 31 header bytes after the command, plus 22 bytes per lap. Two laps give len 76 and
            // an 80-byte array, with laps at 35 to 78 and the checksum at 79.
            int len = 31 + (22 * (dsActivity.Rows.Count)) + 1;
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x90;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            // Byte 10 holds the lap count as a single byte.
            Track[i + 6] = (byte)dsActivity.Rows.Count;

            // Duration from column 3 is either a plain number taken as is, or h:m:s whose seconds
            // may have a fraction, rounded by Convert.ToInt32. "0:10:05.7" gives (600 + 6) * 10 =
            // 6060.
            string strTime = dsActivity.Rows[0][3].ToString();
            string[] strDur = strTime.Split(':');

            int timeDur;
            if (strDur.Length == 1) //no values
                timeDur = Convert.ToInt32(strDur[0]);
            else
                timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(Convert.ToDouble(strDur[2]))) * 10;

            clsSendData.IntToBytes(timeDur
            , out Track[7 + i], out Track[8 + i], out Track[9 + i], out Track[10 + i]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][4])
            , out Track[11 + i], out Track[12 + i], out Track[13 + i], out Track[14 + i]);

            // Absolute offsets again: bytes 19-20 get column 5, and 21-22 the encoded max speed.
            // Single bytes at 23 and 24 come from columns 7 and 8, and two-byte values from
            // columns 14, 15 and 9 fill 25 to 30. Bytes 31 to 34 stay zero.
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][5]), out Track[19], out Track[20]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[0][6].ToString()), out Track[21], out Track[22]);

            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][7]);
            Track[20 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][8]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][14]), out Track[25], out Track[26]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][15]), out Track[27], out Track[28]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][9]), out Track[29], out Track[30]);

            int j = 35;
            for (i = 0; i < dsActivity.Rows.Count; i++)
            {
                // The lap time from column 18 must have whole seconds. Column 19 below accepts a
                // fractional seconds part, which is truncated by the int cast, so "0:01:02.5"
                // gives 62 * 10 = 620.
                strTime = dsActivity.Rows[i][18].ToString();
                strDur = strTime.Split(':');

                if (strDur.Length == 1) //no values
                    timeDur = Convert.ToInt32(strDur[0]);
                else
                    timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10;

                clsSendData.IntToBytes(timeDur, out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);

                strTime = dsActivity.Rows[i][19].ToString();
                strDur = strTime.Split(':');

                if (strDur.Length == 1) //no values
                    timeDur = Convert.ToInt32(strDur[0]);
                else
                    timeDur = (int)((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToDouble(strDur[2])) * 10;

                clsSendData.IntToBytes(timeDur, out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);
                // Then come the distance from column 20 as four bytes, column 21 as two bytes, the
                // encoded max speed from column 22, single bytes from columns 23 and 24, and
                // columns 27 and 28 as the start and end indices.
                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][20]), out Track[8 + j], out Track[9 + j], out Track[10 + j], out Track[11 + j]);
                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][21]), out Track[12 + j], out Track[13 + j]);
                clsSendData.IntToBytes(getSpeed(dsActivity.Rows[i][22].ToString()), out Track[14 + j], out Track[15 + j]);

                Track[16 + j] = (byte)Convert.ToInt32(dsActivity.Rows[i][23]);
                Track[17 + j] = (byte)Convert.ToInt32(dsActivity.Rows[i][24]);

                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][27]), out Track[18 + j], out Track[19 + j]);
                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][28]), out Track[20 + j], out Track[21 + j]);
                j = j + 22;
            }
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }



        /// <summary>
        /// Builds a 0x91 binary point packet for dtTrackFile rows sPoints up to ePoints, placed
        /// behind the saved summary header. Records are big-endian TrackPoint2_Pack1 when
        /// clsDB.divLgnName625XT is set and native TrackPoint otherwise. Temperature is not sent by
        /// either layout.
        /// </summary>
        public  bool trackPointsUploadDB2(int sPoints, int ePoints, DateTime dtTrackName)
        {
            int HeaderSize, PointSize;

            // As in trackPointsUploadDB2Lap, the sizes follow divMorePoints and the layout follows
            // divLgnName625XT, so both flags must describe the same device.
            if (clsDB.divMorePoints)
            {
                DB_TRAIN_HEDAER_Pack1 tLap = new DB_TRAIN_HEDAER_Pack1();
                TrackPoint2_Pack1 point = new TrackPoint2_Pack1();

                HeaderSize = Marshal.SizeOf(tLap);
                PointSize = Marshal.SizeOf(point);
            }
            else
            {
                DB_TRAIN_HEDAER tLap = new DB_TRAIN_HEDAER();
                TrackPoint point = new TrackPoint();

                HeaderSize = Marshal.SizeOf(tLap);
                PointSize = Marshal.SizeOf(point);
            }

            // len counts the command byte, one header and one record per point in the chunk.
            int len = 1 + HeaderSize + (PointSize * (ePoints - sPoints));

            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x91;

            int i = 4;
            try
            {
                unsafe
                {
                    if (clsDB.divLgnName625XT)
                    {
                        fixed (byte* bPtr = Track)
                        {
                            DB_TRAIN_HEDAER_Pack1* Header = (DB_TRAIN_HEDAER_Pack1*)(bPtr + i);
                            *Header = trainHeaderMore;                        
                            i = i + HeaderSize;

                            // The chunk's first and inclusive last index are swapped to
                            // big-endian, so the parser's count gives ePoints - sPoints points.
                            Header->PTREC.wStartPt = IPAddress.NetworkToHostOrder(sPoints);
                            Header->LAPREC.wEndPt = IPAddress.NetworkToHostOrder(ePoints - 1);

                            for (int m = sPoints; m < ePoints; m++)
                            {
                                TrackPoint2_Pack1* Point = (TrackPoint2_Pack1*)(bPtr + i);
                                // getLatLon turns coordinates into millionths of a degree, and the
                                // values are then swapped to big-endian.
                                Point->lLatitude = IPAddress.NetworkToHostOrder(getLatLon(dtTrackFile.Rows[m]["Latitude"].ToString(), 1));
                                Point->lLongitude = IPAddress.NetworkToHostOrder(getLatLon(dtTrackFile.Rows[m]["Longitude"].ToString(), 2));

                                // Only the integer part of the altitude is sent; the split mark
                                // follows sysGerman.
                                if (sysGerman == false)

                                    Point->nAltitude = IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split('.')[0]));
                                else
                                    Point->nAltitude = IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split(',')[0]));

                                // Speed goes through getSpeed, so 25.5 becomes 2550 and 150
                                // becomes 10500, the folded form that the parsers decode.
                                Point->wSpeed = (uint)IPAddress.NetworkToHostOrder(getSpeed(dtTrackFile.Rows[m]["Speed"].ToString()));
                                Point->cHeartRate = Convert.ToByte(dtTrackFile.Rows[m][5]);

                                // Interval seconds become tenths through GetInterval, so "2.5"
                                // gives 25.
                                Point->wIntervaltime = IPAddress.NetworkToHostOrder(GetInterval(dtTrackFile.Rows[m][6].ToString()));

                                // Cadence, PwrCadence and Power are read by name, so dtTrackFile
                                // must have the wider column set that trackFileGrid adds.
                                Point->wCadence = IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackFile.Rows[m]["Cadence"]));
                                Point->wPwrCadence = IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackFile.Rows[m]["PwrCadence"]));
                                Point->wPower = IPAddress.NetworkToHostOrder(Convert.ToInt16(dtTrackFile.Rows[m]["Power"]));

                                i = i + PointSize;
                            }
                        }
                    }
                    else
                    {

                        fixed (byte* bPtr = Track)
                        {
                            DB_TRAIN_HEDAER* Header = (DB_TRAIN_HEDAER*)(bPtr + i);
                            *Header = trainHeader;
                            i = i + HeaderSize;

                            // The native layout stores the indices as plain 16-bit values.
                            Header->PTREC.wStartPt = (ushort)sPoints;
                            Header->LAPREC.wEndPt = (ushort)(ePoints - 1);

                            for (int m = sPoints; m < ePoints; m++)
                            {
                                TrackPoint* Point = (TrackPoint*)(bPtr + i);
                                Point->lLatitude = getLatLon(dtTrackFile.Rows[m]["Latitude"].ToString(), 1);
                                Point->lLongitude = getLatLon(dtTrackFile.Rows[m]["Longitude"].ToString(), 2);

                                
                                if (sysGerman == false)
                                    Point->nAltitude = Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split('.')[0]);
                                else
                                    Point->nAltitude = Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split(',')[0]);

                                Point->wSpeed = Convert.ToUInt16(getSpeed(dtTrackFile.Rows[m]["Speed"].ToString()));
                                Point->cHeartRate = Convert.ToByte(dtTrackFile.Rows[m][5]);

                                Point->wIntervaltime = GetInterval(dtTrackFile.Rows[m][6].ToString());
                                Point->wCadence = Convert.ToInt16(dtTrackFile.Rows[m]["Cadence"]);
                                Point->wPwrCadence = Convert.ToInt16(dtTrackFile.Rows[m]["PwrCadence"]);
                                Point->wPower = Convert.ToInt16(dtTrackFile.Rows[m]["Power"]);

                                i = i + PointSize;
                            }
                        }
                    }
                    Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
                    dataBytes = Track;
                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Native-order point packet with TrackPoint2 records, which add temperature, placed behind
        /// a copy of trainHeader.
        /// </summary>
        public bool trackPointsUploadDB3(int sPoints, int ePoints, DateTime dtTrackName)
        {
            DB_TRAIN_HEDAER header = new DB_TRAIN_HEDAER();
            TrackPoint2 point = new TrackPoint2();

            // len counts the command byte, one native header and one TrackPoint2 per point.
            int len = 1 + Marshal.SizeOf(header) + (Marshal.SizeOf(point) * (ePoints - sPoints));

            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x91;

            int i = 4;
            try
            {
                unsafe
                {
                    fixed (byte* bPtr = Track)
                    {
                        DB_TRAIN_HEDAER* Header = (DB_TRAIN_HEDAER*)(bPtr + i);
                        *Header = trainHeader;
                        Header->PTREC.wStartPt = (ushort)sPoints;
                        Header->LAPREC.wEndPt = (ushort)(ePoints - 1);

                        i = i + Marshal.SizeOf(header);

                        for (int m = sPoints; m < ePoints; m++)
                        {
                            TrackPoint2* Point = (TrackPoint2*)(bPtr + i);
                            Point->lLatitude = getLatLon(dtTrackFile.Rows[m]["Latitude"].ToString(), 1);
                            Point->lLongitude = getLatLon(dtTrackFile.Rows[m]["Longitude"].ToString(), 2);

                            if (sysGerman == false)
                                Point->nAltitude = Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split('.')[0]);
                            else
                                Point->nAltitude = Convert.ToInt16(dtTrackFile.Rows[m]["Altitude"].ToString().Split(',')[0]);

                            // getSpeed's encoded hundredths go into a 32-bit speed field here.
                            Point->wSpeed = Convert.ToUInt32(getSpeed(dtTrackFile.Rows[m]["Speed"].ToString()));
                            Point->cHeartRate = Convert.ToByte(dtTrackFile.Rows[m][5]);

                            Point->wIntervaltime = GetInterval(dtTrackFile.Rows[m][6].ToString());
                            Point->wCadence = Convert.ToInt16(dtTrackFile.Rows[m]["Cadence"]);
                            Point->wPwrCadence = Convert.ToInt16(dtTrackFile.Rows[m]["PwrCadence"]);
                            Point->wPower = Convert.ToInt16(dtTrackFile.Rows[m]["Power"]);

                            // A 12-column point table has the Temperature column, which is sent in
                            // tenths (23.5 as 235); with fewer columns it is zero.
                            if (dtTrackFile.Columns.Count < 12)
                                Point->nTemperature = 0;
                            else
                                Point->nTemperature = (short)(Convert.ToDouble(dtTrackFile.Rows[m]["Temperature"]) * 10);

                            i = i + Marshal.SizeOf(point);
                        }
                    }
                    Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
                    dataBytes = Track;
                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a 0x91 point packet whose fixed header is the same 31-byte summary as
        /// trackPointsUploadDB2Lap(DateTime), taken from row 0 of dsActivity. The header is
        /// followed by the chunk's first and inclusive last point index and by full 15-byte points
        /// from dsActDetails.
        /// </summary>
        public bool trackPointsUploadDB625(int sPoints, int ePoints, DateTime dtTrackName)
        {
            // For 4 points len is 60 + 32 = 92, and the array has 96 bytes, with points at 35 to
            // 94 and the checksum at 95.
            int len = ((ePoints - sPoints) * 15) + 31 + 1;

            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x91;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            Track[i + 6] = (byte)dsActivity.Rows.Count;

            // Here the seconds part of the duration is truncated by the int cast, so "0:10:05.7"
            // gives (600 + 5) * 10 = 6050.
            string strTime = dsActivity.Rows[0][3].ToString();
            string[] strDur = strTime.Split(':');

            int timeDur;
            if (strDur.Length == 1) {
                timeDur = Convert.ToInt32(strDur[0]);
            } else
                timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + (int)Convert.ToDouble(strDur[2])) * 10;

            clsSendData.IntToBytes(timeDur, out Track[7 + i], out Track[8 + i], out Track[9 + i],
            out Track[10 + i]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][4]),
            out Track[11 + i], out Track[12 + i], out Track[13 + i], out Track[14 + i]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][5]), out Track[19], out Track[20]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[0][6].ToString()), out Track[21], out Track[22]);

            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][7]);
            Track[20 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][8]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][14]), out Track[25], out Track[26]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][15]), out Track[27], out Track[28]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][9]), out Track[29], out Track[30]);
            // Bytes 31 to 34 hold the first and inclusive last point index, so the points start at
            // byte 35.
            clsSendData.IntToBytes(sPoints, out Track[31], out Track[32]);
            clsSendData.IntToBytes(ePoints - 1, out Track[33], out Track[34]);

            int j = 35;
            for (i = sPoints; i < ePoints; i++)
            {
                // Same 15-byte point layout as trackPointsUploadDB, from byte 35 instead of 30.
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                //Latitude and Longitude

                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);
                //Altitude

                clsSendData.IntToBytes(getSpeed(dsActDetails.Rows[i][4].ToString()), out Track[10 + j], out Track[11 + j]);
                //Speed

                Track[12 + j] = (byte)Convert.ToInt32(dsActDetails.Rows[i][5]);
                //Heartrate

                clsSendData.IntToBytes(GetInterval(dsActDetails.Rows[i][6].ToString()), out Track[13 + j], out Track[14 + j]);
                //interval time

                j = j + 15;
            }
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// Same 0x90 summary-plus-laps packet as trackPointsUploadDB2Lap(DateTime), except that
        /// every h:m:s string here must have whole seconds.
        /// </summary>
        public bool trackPointsUploadAct2Lap(DateTime dtTrackName)
        {
            int len = 31 + (22 * (dsActivity.Rows.Count)) + 1;
            byte[] Track = new byte[len + 4];
            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);
            Track[3] = 0x90;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            Track[i + 6] = (byte)dsActivity.Rows.Count;

            string strTime = dsActivity.Rows[0][3].ToString();
            string[] strDur = strTime.Split(':');

            int timeDur;
            if (strDur.Length == 1) //no values
                timeDur = Convert.ToInt32(strDur[0]);
            else
                timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10;


            clsSendData.IntToBytes(timeDur, out Track[7 + i], out Track[8 + i], out Track[9 + i], out Track[10 + i]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][4]), out Track[11 + i], out Track[12 + i], out Track[13 + i], out Track[14 + i]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][5]), out Track[19], out Track[20]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[0][6].ToString()), out Track[21], out Track[22]);

            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][7]);
            Track[20 + i] = (byte)Convert.ToInt32(dsActivity.Rows[0][8]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][14]), out Track[25], out Track[26]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][15]), out Track[27], out Track[28]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[0][9]), out Track[29], out Track[30]);

            int j = 35;
            // One 22-byte lap per dsActivity row, starting at byte 35.
            for (i = 0; i < dsActivity.Rows.Count; i++)
            {
                strTime = dsActivity.Rows[i][18].ToString();
                strDur = strTime.Split(':');
                if (strDur.Length == 1)//no values
                    timeDur = Convert.ToInt32(strDur[0]);
                else
                    timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10;

                clsSendData.IntToBytes(timeDur, out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);

                strTime = dsActivity.Rows[i][19].ToString();
                strDur = strTime.Split(':');

                if (strDur.Length == 1)//no values
                    timeDur = Convert.ToInt32(strDur[0]);
                else
                    timeDur = ((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10;


                clsSendData.IntToBytes(timeDur, out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][20]), out Track[8 + j], out Track[9 + j], out Track[10 + j], out Track[11 + j]);
                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][21]), out Track[12 + j], out Track[13 + j]);
                clsSendData.IntToBytes(getSpeed(dsActivity.Rows[i][22].ToString()), out Track[14 + j], out Track[15 + j]);

                Track[16 + j] = (byte)Convert.ToInt32(dsActivity.Rows[i][23]);
                Track[17 + j] = (byte)Convert.ToInt32(dsActivity.Rows[i][24]);

                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][27]), out Track[18 + j], out Track[19 + j]);
                clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[i][28]), out Track[20 + j], out Track[21 + j]);

                j = j + 22;
            }
            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        /// <summary>
        /// Identical in layout and sources to trackPointsUploadAct: an item/value summary from
        /// dsActivity rows 2 to 8 and full points from dsActDetails.
        /// </summary>
        public bool trackPointsUploadAct2(int sPoints, int ePoints, DateTime dtTrackName)
        {
            int len = ((ePoints - sPoints) * 15) + 26 + 1;
            byte[] Track = new byte[len + 4];

            Track[0] = 0x02;
            clsSendData.IntToBytes(len, out Track[1], out Track[2]);

            if (sPoints == 0)
                Track[3] = 0x90;
            else
                Track[3] = 0x91;

            int i = 4;
            Track[i] = (byte)(dtTrackName.Year - 2000);
            Track[i + 1] = (byte)dtTrackName.Month;
            Track[i + 2] = (byte)dtTrackName.Day;
            Track[i + 3] = (byte)dtTrackName.Hour;
            Track[i + 4] = (byte)dtTrackName.Minute;
            Track[i + 5] = (byte)dtTrackName.Second;

            // The duration in row 2 must be h:m:s with whole seconds and is converted to tenths.
            string strTime = dsActivity.Rows[2][1].ToString();
            string[] strDur = strTime.Split(':');
            int timeDur = (((Convert.ToInt32(strDur[0]) * 3600) + (Convert.ToInt32(strDur[1]) * 60) + Convert.ToInt32(strDur[2])) * 10);
            clsSendData.IntToBytes(timeDur, out Track[6 + i], out Track[7 + i], out Track[8 + i], out Track[9 + i]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[3][1]),
            out Track[10 + i], out Track[11 + i], out Track[12 + i], out Track[13 + i]);

            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[4][1]), out Track[18], out Track[19]);
            clsSendData.IntToBytes(getSpeed(dsActivity.Rows[5][1].ToString()), out Track[20], out Track[21]);

            Track[18 + i] = (byte)Convert.ToInt32(dsActivity.Rows[6][1]);
            Track[19 + i] = (byte)Convert.ToInt32(dsActivity.Rows[7][1]);
            clsSendData.IntToBytes(Convert.ToInt32(dsActivity.Rows[8][1]), out Track[24], out Track[25]);
            clsSendData.IntToBytes(sPoints, out Track[26], out Track[27]);
            clsSendData.IntToBytes(ePoints - 1, out Track[28], out Track[29]);

            int j = 30;
            for (i = sPoints; i < ePoints; i++)
            {
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][1].ToString(), 1), out Track[j], out Track[1 + j], out Track[2 + j], out Track[3 + j]);
                clsSendData.IntToBytes(getLatLon(dsActDetails.Rows[i][2].ToString(), 2), out Track[4 + j], out Track[5 + j], out Track[6 + j], out Track[7 + j]);

                //Latitude and Longitude

                if (sysGerman == false)
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split('.')[0]), out Track[8 + j], out Track[9 + j]);
                else
                    clsSendData.IntToBytes(Convert.ToInt32(dsActDetails.Rows[i][3].ToString().Split(',')[0]), out Track[8 + j], out Track[9 + j]);
                //Altitude

                clsSendData.IntToBytes(getSpeed(dsActDetails.Rows[i][4].ToString()), out Track[10 + j], out Track[11 + j]);
                //Speed

                Track[12 + j] = (byte)Convert.ToInt32(dsActDetails.Rows[i][5]);
                //Heartrate

                clsSendData.IntToBytes(GetInterval(dsActDetails.Rows[i][6].ToString()), out Track[13 + j], out Track[14 + j]);
                //interval time

                j = j + 15;
            }

            Track[Track.Length - 1] = (byte)clsCheckSum.getCheckSum(Track);
            dataBytes = Track;
            return true;
        }

        #endregion

        /// <summary>
        /// Builds and sends a route packet of pointCount points from dtRoute in one of two layouts
        /// chosen by device flags, and returns ComSend's result. For a device matching neither flag
        /// it sends nothing and returns true.
        /// </summary>
        public bool RouteUpload(int pointCount, string routeName)
        {
            // This local add hides the instance field, so building a route never moves the parse
            // cursor.
            int add = 4;
            int FileSize;

            GH505.clsBackend backend = new GH505.clsBackend();
            byte[] bytes;


            if (clsDB.divName505 || clsDB.divName1000 || clsDB.divName580P || clsDB.divName580B)
            {
                // First layout: 16 name bytes at 4 to 19, the point count at 20, three zero bytes,
                // then 8 bytes per point from 24. Three points give FileSize 45 and a 49-byte
                // packet with the checksum at 48.
                FileSize = (20 + (pointCount * 8) + 1);
                bytes = new byte[FileSize + 4];
                bytes[0] = 0x02;
                clsSendData.IntToBytes(FileSize, out bytes[1], out bytes[2]);
                bytes[3] = 0x93;

                // The name must fit in 16 bytes. A longer name runs into the count and the bytes
                // after it.
                byte[] rName = clsSendData.StrToByteArray(routeName);
                for(int p=0;p<rName.Length;p++)
                    bytes[p + add] = rName[p];

                // The point count is a single byte, so pointCount must be in 0–255.
                bytes[16 + add] = (byte)pointCount;

                add = 24;
                // dtRoute must hold at least pointCount rows, because the loop indexes them
                // directly.
                for (int j = 0; j < pointCount; j++)
                {
                    // The four outputs are passed in reverse order (add + 3 down to add) compared
                    // with the second layout, so the two layouts store each coordinate in opposite
                    // byte order.
                    clsSendData.IntToBytes(Convert.ToInt32(dtRoute.Rows[j][1]), out bytes[3 + add], out bytes[2 + add], out bytes[1 + add], out bytes[add]);
                    clsSendData.IntToBytes(Convert.ToInt32(dtRoute.Rows[j][2]), out bytes[7 + add], out bytes[6 + add], out bytes[5 + add], out bytes[4 + add]);

                    add = add + 8;
                }

                bytes[bytes.Length - 1] = (byte)clsCheckSum.getCheckSum(bytes);

                return backend.ComSend(bytes, 23);
            }
            else if (clsDB.divName625XT)
            {
                // Second layout: 15 name bytes at 4 to 18, the count at 19, and points from 20.
                // Three points give FileSize 41 and a 45-byte packet with the checksum at 44.
                FileSize = (16 + (pointCount * 8) + 1);
                bytes = new byte[FileSize + 4];
                bytes[0] = 0x02;
                clsSendData.IntToBytes(FileSize, out bytes[1], out bytes[2]);
                bytes[3] = 0x93;

                byte[] rName = clsSendData.StrToByteArray(routeName);
                for (int p = 0; p < rName.Length; p++)
                    bytes[p + add] = rName[p];

                // The count is again a single byte, so pointCount must be in the range 0 to 255.
                bytes[15 + add] = (byte)pointCount;

                add = 20;
                for (int j = 0; j < pointCount; j++)
                {
                    clsSendData.IntToBytes(Convert.ToInt32(dtRoute.Rows[j][1]), out bytes[add], out bytes[1 + add], out bytes[2 + add], out bytes[3 + add]);
                    clsSendData.IntToBytes(Convert.ToInt32(dtRoute.Rows[j][2]), out bytes[4 + add], out bytes[5 + add], out bytes[6 + add], out bytes[7 + add]);

                    add = add + 8;
                }

                bytes[bytes.Length - 1] = (byte)clsCheckSum.getCheckSum(bytes);

                return backend.ComSend(bytes, 23);
            }
            else
            {
                return true;
            }
        }

        #region Convert String to Int

        /// <summary>
        /// Converts an interval in seconds to whole tenths. "2.5" gives 25, and "2.57" also gives
        /// 25, because the product 25.7 is cut at its decimal mark. The product is formatted with
        /// the current culture's separator before the split, so sysGerman has to match that
        /// culture.
        /// </summary>
        public int GetInterval(string data)
        {
            if (sysGerman == false)
                return Convert.ToInt32((Convert.ToDouble(data) * 10).ToString().Split('.')[0]);
            else
                return Convert.ToInt32((Convert.ToDouble(data) * 10).ToString().Split(',')[0]);
        }
        /// <summary>
        /// This method is used to convert String to Int for Speed
        /// </summary>
        /// <param name="data"></param>
        /// <returns>int</returns>
        public static int getSpeed(string data)
        {
            // Encodes a speed string as an integer in hundredths. The separator that is not the
            // expected decimal mark is first replaced by it. Values above 100 are then folded to
            // (v + 900) / 10: "25.5" gives 2550, while 150 becomes 105 and then 10500, which the
            // parsers decode back to 150 with (raw - 9000) / 10.
            char c1 = '.';
            char c2 = ',';

            if (sysGerman)
            {
                c1 = ',';
                c2 = '.';
            }
            data = data.Replace(c2, c1);

            if (Convert.ToDouble(data) > 100)
                data = ((Convert.ToDouble(data) + 900) / 10).ToString();

            // N2 rounds to two decimals and may add group separators. Stripping both marks leaves
            // the digits of the value times 100, so "1,234.50" becomes 123450.
            data = string.Format("{0:N2}", Convert.ToDouble(data));
            data = data.Replace(".", "").Replace(",", "");
            return Convert.ToInt32(data);
        }
        /// <summary>
        /// This method is used to convert String to Int for Height(M)
        /// </summary>
        /// <param name="Unit">Unit</param>
        /// <param name="data">Height Value</param>
        /// <returns>float</returns>
        public static int getHeight(string Unit, string data)
        {
            // A "Statute" value is in feet and is converted to whole metres, so 100 feet gives
            // 30.48, formatted as 30. Any other unit string is parsed as it is, and a fractional
            // value then throws.
            if (Unit == "Statute")
            {
                data = (Convert.ToDouble(data) * 0.3048).ToString("f0");
            }
            return Convert.ToInt32(data);
        }
        /// <summary>
        /// This method is used to convert String to Int for Latitude & Longitude
        /// </summary>
        /// <param name="data"></param>
        /// <returns>int</returns>
        public static int getLatLon1(string data, string replace)
        {
            // Both '.' and ',' are replaced by the given mark, so the caller picks the one the
            // current culture parses as decimal. N6 then pads to six decimals, and stripping the
            // separators gives millionths: "23.5" becomes 23.500000 and then 23500000.
            data = data.Replace(".", replace).Replace(",", replace);
            data = string.Format("{0:N6}", Convert.ToDouble(data));
            data = data.Replace(",", "").Replace(".", "");

            return Convert.ToInt32(data);
        }
        public static int getLatLon(string data, int id)
        {
            // The decimal mark is normalized by sysGerman before N6 formatting and stripping, so
            // "-33.5" gives -33500000 millionths of a degree.
            if (sysGerman)
                data = data.Replace(".", ",");
            else
                data = data.Replace(",", ".");
            try
            {
                data = string.Format("{0:N6}", Convert.ToDouble(data)).Replace(".", "").Replace(",", "");
                return Convert.ToInt32(data);
            }
            catch
            {
                // If the first conversion fails, the string is retried with a comma as the decimal
                // mark. A second failure propagates to the caller.
                data = data.Replace(".", ",");
                data = string.Format("{0:N6}", Convert.ToDouble(data)).Replace(".", "").Replace(",", "");
                return Convert.ToInt32(data);
            }
              
           
        }
        #endregion


        /// <summary>
        /// Sends one of three fixed clear commands chosen by type: "allTrackPoints", "allPCRoutes",
        /// or any other string for the third. It returns ComSend's result.
        /// </summary>
        public bool delAllData(string type)
        {
            byte[] bytes;
            if (type == "allTrackPoints")
            {
                // The literal final byte 0x1e equals the XOR of bytes 1 to 5 (0x00 ^ 0x03 ^ 0x79 ^
                // 0x00 ^ 100). It is then replaced by getCheckSum's value.
                bytes = new byte[] { 0x02, 0x00, 0x03, 0x79, 0x00, 100, 0x1e };
                bytes[6] = (byte)clsCheckSum.getCheckSum(bytes);
                // On devices flagged divName1000, divName580P or divName580B, the two bytes after
                // the command are swapped so that 100 comes first. Swapping leaves any XOR over
                // those bytes unchanged, so the final byte still fits that rule.
                if (clsDB.divName1000 || clsDB.divName580P || clsDB.divName580B)
                    Swap(ref bytes[5], ref bytes[4]);

                GH505.clsBackend backend = new GH505.clsBackend();
                return backend.ComSend(bytes, 26);
            }
            else if (type == "allPCRoutes")
            {

                // As with the header request, 0x96 equals 0x00 ^ 0x01 ^ 0x97.
                bytes = new byte[] { 0x02, 0x00, 0x01, 0x97, 0x96 };
                bytes[4] = (byte)clsCheckSum.getCheckSum(bytes);

                GH505.clsBackend backend = new GH505.clsBackend();
                return backend.ComSend(bytes, 261);
            }
            else
            {
                // This packet's final byte, 0x12, is used as written and equals the XOR of bytes 1
                // to 5. The same device-dependent swap follows.
                bytes = new byte[] { 0x02, 0x00, 0x03, 0x75, 0x00, 100, 0x12 };
                if (clsDB.divName1000 || clsDB.divName580P || clsDB.divName580B)
                    Swap(ref bytes[5], ref bytes[4]);

                GH505.clsBackend backend = new GH505.clsBackend();
                return backend.ComSend(bytes, 242);
            }
        }


        /// <summary>
        /// This Method is used to Read training sheet Lat Lon and altimeter Packet.
        /// </summary>
        /// <returns>value in bool</returns>
        public bool GetTrackFile()//Invoked while reading training sheet
        {
            // StartTrainMode is sent first, and its result is not checked, so the read command
            // that follows goes out even if that first send fails.
            byte[] dummy = { 0x01 };
            StartTrainMode(dummy, 1);//Init Train Memory 

            // Its final byte 0x80 equals 0x00 ^ 0x01 ^ 0x81. The returned value reports only
            // whether this second send succeeded.
            byte[] bytes1 = { 0x02, 0x00, 0x01, 0x81, 0x80 };
            GH505.clsBackend backend = new GH505.clsBackend();
            //To read training session file
            if (backend.ComSend(bytes1, 25))
            {
                return true;
            }
            else return false;

        }

        /// <summary>
        /// Sends a fixed nine-byte packet and returns 1 if ComSend succeeds, 0 otherwise.
        /// </summary>
        public int StartTrainMode(byte[] id, byte NumofFiles)
        {
            byte[] bytes = new byte[9];
            bytes[0] = 0x02;
            bytes[1] = 0x00;
            bytes[2] = 0x05;
            bytes[3] = 0x80;
            bytes[4] = 0x00;
            bytes[5] = 0x01;
            int add = 6;
            bytes[add] = 0x00;
            bytes[add + 1] = 0x01;
            add = add + 2;

            // XOR over bytes 1 to 7: 0x00, 0x05, 0x80, 0x00, 0x01, 0x00 and 0x01 give 0x85 for the
            // last byte.
            int nCheckSum = 0;
            for (int i = 1; i < add; i++)
            {
                nCheckSum ^= bytes[i];
            }
            // The final byte is the XOR of the bytes after the first.
            bytes[add] = (byte)nCheckSum;
            GH505.clsBackend backend = new GH505.clsBackend();
            //To read training session file
            if (backend.ComSend(bytes, 25))
            {
                return 1;
            }
            else return 0;
        }

        /// <summary>
        /// Recreates dtRoute with typed integer coordinate columns at positions 1 and 2, the
        /// positions that RouteUpload reads. Calling it discards any earlier route.
        /// </summary>
        public static void routeTable()
        {
            dtRoute = new DataTable();
            dtRoute.Columns.Add("Sl No", System.Type.GetType("System.Int32"));
            dtRoute.Columns.Add("Latitude", System.Type.GetType("System.Int32"));
            dtRoute.Columns.Add("Longitude", System.Type.GetType("System.Int32"));
            dtRoute.Columns.Add("RouteName");
        }

        /// <summary>
        /// Exchanges the two bytes through ref parameters. delAllData uses it to reverse the
        /// two-byte field after the command for some devices.
        /// </summary>
        private void Swap(ref byte a, ref byte b)
        {
            byte t = a; a = b; b = t;
        }

        #region Measure Distance

        /**
        * 
        * @param p1 point1, PointD(latitude, longitude),The Circle.
        * @param p2 point2, PointD(latitude, longitude)
        * @return The Distance(Km)
        */
        public static double DistanceOfTwoPoints(double lng1, double lat1, double lng2, double lat2)
        {
            // Haversine formula: a and b are the latitude and longitude differences in radians,
            // and the result is the central angle times aCoef, so it comes out in metres.
            // Arguments take longitude first. One degree of latitude along a meridian gives about
            // 111319.49.
            double radLat1 = Rad(lat1);
            double radLat2 = Rad(lat2);
            double a = radLat1 - radLat2;
            double b = Rad(lng1) - Rad(lng2);

            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) +
               Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));

            result = result * aCoef;

            // Rounds to four decimal places, so 111319.490793 becomes 111319.4908.
            result = Math.Round(result * 10000) / 10000;
            return result;
        }

        /**
         * @param d The Angle Value;
         * @return The Radian Value;
         */
        private static double Rad(double d)
        {
            // Degrees to radians, so 180 gives π and 90 gives π / 2.
            return d * Math.PI / 180.0;
        }

        //Method 1
        private double CountDist_LatLon(double lng1, double lat1, double lng2, double lat2)
        {
            // Three cases. On one meridian the latitude arc uses a radius of 6356.91 km. On one
            // parallel the longitude arc uses 6378.39 km times the cosine of the latitude.
            // Otherwise the latitude and longitude differences are scaled by the M and N radii
            // built from aCoef and combined as a right triangle. The result is in metres.
            double x, distance;
            if (lng1 == lng2)
            {
                // On the same meridian, latitudes 10 and 11 differ by 0.0174533 rad, which times
                // 6356.91 times 1000 gives about 110949 m.
                double r = (Math.Abs(lat2 - lat1) * Math.PI / 180.0);
                distance = (6356.91 * r * 1000);
            }
            else
            {
                x = lat1 * Math.PI / 180.0;

                if (lat1 == lat2)
                {

                    double r = (Math.Abs(lng2 - lng1) * Math.PI / 180.0);
                    // On one parallel the arc shrinks with the cosine of the latitude. At 60
                    // degrees, one degree of longitude is about 6378.39 × 0.5 × 0.0174533 × 1000 ≈
                    // 55662 m.
                    distance = (6378.39 * Math.Cos(x) * r * 1000);
                }
                else
                {
                    // a is the mean latitude in radians and is used only in the longitude term,
                    // while w, M and N use lat1 alone.
                    double a = (lat1 + lat2) * Math.PI / (360.0);
                    double e2 = 0.013343945321908997;

                    double w = 1 - e2 * (Math.Sin(x) * Math.Sin(x));
                    double M = aCoef * (1 - e2) / Math.Sqrt((w * w * w));
                    double N = aCoef / Math.Sqrt(w);

                    double DLatitude = (lat2 - lat1) * 3.6E7 / (2.062648062E9 / M);
                    double DLongitude = (lng2 - lng1) * 3.6E7 * Math.Cos(a) / (2.062648062E9 / N);

                    distance = Math.Sqrt(DLatitude * DLatitude + DLongitude * DLongitude);
                }
            }
            return distance;
        }


        //Method 2
        private double D_LngLat(double lng1, double lat1, double lng2, double lat2)
        {

            // Flat approximation on a sphere of radius 6371229 m. The longitude difference is
            // scaled by the cosine of the mean latitude, both differences become arc lengths, and
            // their hypotenuse is returned in metres. One degree of latitude gives about 111199 m.
            double D_lat, D_Lng, distance;
            double R = 6371229;

            // X,纬度方向计算距离 
            D_Lng = (lng2 - lng1) * Math.PI * R * Math.Cos((((lat1 + lat2) / 2)) * Math.PI / 180) / 180;
            // Y,经度方向计算距离 
            D_lat = (lat2 - lat1) * Math.PI * R / 180;
            // 返回距离值，单位m，不要需量纲只需编辑代码，如果要返回公里做除。 
            distance = Math.Sqrt(D_Lng * D_Lng + D_lat * D_lat);

            return distance;
        }

        /// <summary>
        /// Spherical law of cosines: the central angle from Math.Acos times aCoef, in metres. For
        /// one degree of latitude it agrees with DistanceOfTwoPoints at about 111319 m. Arguments
        /// take longitude first.
        /// </summary>
        private double GPS_Distance(double lng1, double lat1, double lng2, double lat2)
        {
            return aCoef * Math.Acos(Math.Sin(Rad(lat1)) * Math.Sin(Rad(lat2)) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Cos(Rad(lng1 - lng2)));
        }

        #endregion
    }
}
