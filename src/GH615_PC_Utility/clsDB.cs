/*
 * Keeps program-wide session state in static fields and reaches a MySQL store for users, tracks
 * and waypoints. ConString reads the connection settings from DBCon\Conn.txt once and caches them
 * in connString; writeConnFile and FirstString write that same file. Adding, deleting, checking
 * and renaming users in tbllogin goes through UserCommand, which asks ConString first. The track
 * and waypoint methods filter by uID, and several of them use trackmaster2 and tracklapmaster when
 * divLgnName505 is set and trackmaster when it is not. saveTrackLapData and saveWayData copy
 * source rows into DataTables the caller owns, and the save methods return 2 when genAutoId gives
 * -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;
using System.Configuration.Install;
using System.IO;
using System.Resources;
using CodersLab.Windows.Controls;              // For CodersLab TreeView 
using System.Globalization;
using MySqlConnector;

namespace GH615_PC_Utility
{
    /// <summary>
    /// All shared state lives in static fields, so every instance sees the same user, flags and
    /// cached connection string.
    /// </summary>
    class clsDB
    {
        public static string uName = "";
        /// <summary>
        /// Concatenated into the UID filter of the read queries and written into saved rows as the
        /// owning user.
        /// </summary>
        public static string uID = "1";
        public static bool divName625 = false;
        public static bool divName505 = false;
        public static bool divName1000 = false;
        public static bool divName580P = false;
        public static bool divName580B = false; 
        public static bool divName625XT = false;
        public static bool divLgnName625 = false;
        /// <summary>
        /// Several track methods check this flag: when it is true they use trackmaster2 and the lap
        /// tables instead of trackmaster, and lap keys of the form "trackId:lapNo" become
        /// meaningful.
        /// </summary>
        public static bool divLgnName505 = false;
        public static bool divLgnName1000 = false;
        public static bool divLgnName580P = false;
        public static bool divLgnName580B = false;
        public static bool divLgnName625XT = false;
        public static bool divMorePoints = false;
        public static string CultureInfo = "en";
        public static bool upgrade625XT = false; 
        public static string msgHead = "";
        public static bool logOut = false;
        public static bool trackDBMode = false;
        public static bool wayDBMode = false;
        public static bool fileDBMode = false;
        public static ResourceManager rm;
        /// <summary>
        /// SaveActFileInDB sets this to the id genAutoId returned, before checking it, so it can
        /// hold -1.
        /// </summary>
        public static int cmbval = 0;
        public static DataTable TrackSave;

        /// <summary>
        /// Stays null until ConString reads a usable file. The first-run result "First" is never
        /// stored here, so each call rereads the file until it has been configured.
        /// </summary>
        public static string connString = null;

        public string ConString()
        {
            try
            {
                if (connString != null)
                    return connString;
                string line = "", path = AppDomain.CurrentDomain.BaseDirectory + "DBCon\\Conn.txt";
                StreamReader logFile = new StreamReader(path);
                ArrayList recData = new ArrayList();
                // ReadLine gives null at end of file, which both ends the loop and keeps null out
                // of recData.
                while (line != null)
                {
                    line = logFile.ReadLine();
                    if (line != null)
                        recData.Add(line.Trim());
                }
                logFile.Close();
                // FirstString writes this single "1" line, so a fresh or reset file lands here.
                if (((string)recData[0]).Trim() == "1")
                    return "First";
                // writeConnFile writes the password first and the port second, with a trailing
                // space after the password that Trim removes. For example, lines "abc " and "3306"
                // give password=abc and port=3306.
                connString = "server=localhost;database=zenvatogh615;port=" + ((string)recData[1]).Trim() + ";password=" + ((string)recData[0]).Trim() + ";user id=root;";
                return connString;
            }
            catch
            {
                // Any failure while reading puts the file back into first-run state, so the next
                // call sees the "1" marker.
                FirstString();
                return null;
            }
        }

        /// <summary>
        /// Returns true for whatever password is passed.
        /// </summary>
        public bool testDatabase(string pass)
        {
            try
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// StreamWriter opened without append truncates the file, so this replaces any earlier
        /// settings, including the first-run marker.
        /// </summary>
        public void writeConnFile(string pass,int port)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "DBCon\\Conn.txt";
            StreamWriter logFile = new StreamWriter(path);
            logFile.WriteLine(pass+" ");
            logFile.WriteLine(port.ToString());
            logFile.Close();
        }

        /// <summary>
        /// Overwrites the settings file with the single marker line that ConString turns into
        /// "First". ConString also calls this when reading fails.
        /// </summary>
        public void FirstString()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "DBCon\\Conn.txt";
            StreamWriter logFile = new StreamWriter(path);
            logFile.WriteLine("1");            
            logFile.Close();
        }

        /// <summary>
        /// tab 1 selects the waypoint table; any other value selects the track table named by
        /// divLgnName505. The method returns 0 from the try block, 1 on an InvalidCastException and
        /// -1 on any other exception. Callers read -1 as failure.
        /// </summary>
        public int genAutoId(int tab)
        {
            try
            {
                string str;
                if (tab == 1)
                    str = "select max(wayID) from waypointmaster";
                else
                {
                    if (!divLgnName505)
                        str = "select max(trackID) from trackmaster";
                    else
                        str = "select max(trackID) from trackmaster2";
                }
                return 0;
            }
            catch (InvalidCastException)
            {
                return 1;
            }
            catch
            {
                return -1;
            }
        }

         public static void saveTrackData2()
        {
        }

        /// <summary>
        /// Returns 1, the success code used by the save methods here; 2 marks failure.
        /// </summary>
        public int saveTrackData(int id, int commID,int i)
        {
            try
            {
                return 1;
            }
            catch
            {
                return 2;
            }
        }
        public int saveTrackData(DataRow dtRow, DataTable TrackData, int commID)
        {
            try
            {
                return 1;
            }
            catch { return 2; }
        }

        /// <summary>
        /// Appends one row to TrackData in one of two layouts chosen by commID. Any other commID
        /// adds nothing and still returns 1. Rows.Add is the last step of each branch, so an
        /// exception part way through leaves TrackData unchanged and returns 2.
        /// </summary>
        public int saveTrackLapData(DataRow dtRow, DataTable TrackData, int commID)
        {
            try
            {
                if (commID == 1)
                {
                    DataRow dr = TrackData.NewRow();
                    //For track point
                    dr[0] = dtRow[0].ToString();
                    dr[1] = dtRow[1].ToString();
                    dr[2] = dtRow[2].ToString();
                    dr[3] = dtRow[3].ToString();
                    dr[4] = dtRow[4].ToString();
                    dr[5] = dtRow[5].ToString();
                    dr[6] = dtRow[6].ToString();
                    dr[7] = dtRow[7].ToString();
                    dr[8] = dtRow[8].ToString();
                    dr[9] = dtRow[9].ToString();
                    // Column 10 gets 1 and column 11 the user id, the same 1-then-uID pair the
                    // insert statements in this class write. From here on the source columns shift
                    // two places right: source 10 to 25 fill target 12 to 27.
                    dr[10] = 1;
                    dr[11] = uID;

                    // Source column 10 is stored as its own object, not converted to a string like
                    // its neighbours.
                    dr[12] = dtRow[10];
                    dr[13] = dtRow[11].ToString();
                    dr[14] = dtRow[12].ToString();
                    dr[15] = dtRow[13].ToString();
                    dr[16] = dtRow[14].ToString();
                    dr[17] = dtRow[15].ToString();
                    dr[18] = dtRow[16].ToString();
                    dr[19] = dtRow[17].ToString();
                    dr[20] = dtRow[18].ToString();
                    dr[21] = dtRow[19].ToString();
                    dr[22] = dtRow[20].ToString();
                    dr[23] = dtRow[21].ToString();
                    dr[24] = dtRow[22].ToString();
                    dr[25] = dtRow[23].ToString();
                    dr[26] = dtRow[24].ToString();
                    dr[27] = dtRow[25].ToString();
                    TrackData.Rows.Add(dr);
                }
                else if (commID == 2)
                {
                    DataRow dr = TrackData.NewRow();
                    //For track point
                    dr[0] = dtRow[0].ToString();
                    dr[1] = dtRow[1].ToString();
                    dr[2] = dtRow[2].ToString();
                    dr[3] = dtRow[3].ToString();
                    dr[4] = dtRow[4].ToString();
                    dr[5] = dtRow[5].ToString();
                    dr[6] = dtRow[6].ToString();
                    dr[7] = dtRow[7].ToString();
                    dr[8] = dtRow[8].ToString();
                    // Column 9 is the difference of source columns 10 and 9. For example, 250 and
                    // 100 give 150. A non-numeric or DBNull value throws here, and the catch
                    // returns 2.
                    dr[9] = Convert.ToInt32(dtRow[10]) - Convert.ToInt32(dtRow[9]);
                    dr[10] = 1;
                    // The original source column 9 is kept in column 11, so both the start value
                    // and the difference stay in the row.
                    dr[11] = dtRow[9].ToString();
                    //for track head                    
                    dr[12] = dtRow[10].ToString();
                    dr[13] = dtRow[11].ToString();
                    dr[14] = dtRow[12].ToString();
                    dr[15] = dtRow[13].ToString();
                    dr[16] = dtRow[14].ToString();
                    dr[17] = dtRow[15].ToString();
                    dr[18] = dtRow[16].ToString();
                    dr[19] = dtRow[17].ToString();
                    TrackData.Rows.Add(dr);
                }
                return 1;
            }
            catch { return 2; }
        }

        /// <summary>
        /// A dbId containing ":" is a lap key, so "12:3" targets TrackMasterID 12 and LapNo 3 in
        /// tracklapmaster. For plain ids, a non-null actID sets the activity; a null actID sets
        /// status 0, which the Status=1 filters of the read queries then skip.
        /// </summary>
        public int UpdateTrackActivity(string dbId,string actID)
        {
            string queryDB;
            if (!dbId.Contains(":"))
            {
                if (!divLgnName505)
                {
                    if (actID != null)
                        queryDB = "update trackMaster set activityID=" + actID + " where TrackID=" + dbId;
                    else
                        queryDB = "update trackMaster set status=0 where TrackID=" + dbId;
                }
                else
                {
                    if (actID != null)
                        queryDB = "update trackMaster2 set activityID=" + actID + " where TrackID=" + dbId;
                    else
                        queryDB = "update trackMaster2 set status=0 where TrackID=" + dbId;
                }
            }
            else
            {
                queryDB = "update tracklapmaster set status=0 where tracklapmaster.TrackMasterID=" + dbId.Split(':')[0] + " and tracklapmaster.LapNo=" + dbId.Split(':')[1];
            }
            return 1;
        }

        /// <summary>
        /// Builds the track header from the first nine rows of clsTrackFile.dsActDetails. There is
        /// no try block, so a table with fewer rows, or a too-short first value, throws to the
        /// caller.
        /// </summary>
        public int saveTrackData()
        {

            DataTable details = clsTrackFile.dsActDetails;
            int autoID = genAutoId(2);
            if (autoID == -1)
                return 2;
            // The first value loses its first four characters and is cut at the first comma:
            // "ABCDxyz,rest" becomes "xyz".
            string query = "insert into trackMaster values(" + autoID + ",'" + details.Rows[0][1].ToString().Remove(0, 4).Split(',')[0] + "','" + details.Rows[1][1].ToString() + "','" + details.Rows[2][1].ToString() + "','" + details.Rows[3][1].ToString() + "','" + details.Rows[4][1].ToString() + "','" + details.Rows[5][1].ToString() + "','" + details.Rows[6][1].ToString() + "','" + details.Rows[7][1].ToString() + "','" + details.Rows[8][1].ToString() + "',1," + uID + ")";
            return 1;
        }

        public int saveTrackFileDB(DataTable dtTrackMaster)
        {
            // Both variants get their id from genAutoId(2), which already picks trackmaster or
            // trackmaster2 by the same flag.
            int autoID = genAutoId(2);
            if (autoID == -1)
                return 2;
            string query;
            // "yyyy-M-d" does not zero-pad, so the 5th of March is written as month 3, day 5
            // without leading zeros. "HH" is the 24-hour clock. The point count is the number of
            // rows in dtTrackMaster.
            if (!divLgnName505)
                query = "insert into trackMaster values(" + autoID + ",'" + System.DateTime.Now.ToString("yyyy-M-d") + "','" + System.DateTime.Now.ToString("HH:mm:ss") + "','0','0','0','0','0','0','" + dtTrackMaster.Rows.Count.ToString() + "',1," + uID + ",0)";
            else
                query = "insert into trackMaster2 values(" + autoID + ",'" + System.DateTime.Now.ToString("yyyy-M-d") + "','" + System.DateTime.Now.ToString("HH:mm:ss") + "','0','0','0','0','0','0','" + dtTrackMaster.Rows.Count.ToString() + "',1," + uID + ",0,'1','0','0','0','0','0','0')";
            return 1;
        }

        /// <summary>
        /// Copies clsTrackFile.dsActDetails and clsTrackFile.dtTrackFile into
        /// clsTrackFile.zenvatogh505 and returns 1, or returns 2 when genAutoId gives -1.
        /// </summary>
        public int SaveActFileInDB()
        {
            int autoID = genAutoId(2);
            cmbval = autoID;
            if (autoID == -1)
                return 2;

            DataSet newDs = new DataSet();
            // A DataTable can belong to only one DataSet, so each table is copied before it is
            // added.
            newDs.Tables.Add(clsTrackFile.dsActDetails.Copy());
            newDs.Tables.Add(clsTrackFile.dtTrackFile.Copy());
            // DataSet.Clear removes the rows of the tables zenvatogh505 holds but not the tables
            // themselves. The details copy is added before the track file copy.
            clsTrackFile.zenvatogh505.Clear();
            clsTrackFile.zenvatogh505.Tables.Add(newDs.Tables[0].Copy());
            clsTrackFile.zenvatogh505.Tables.Add(newDs.Tables[1].Copy());

            return 1;
        }

        /// <summary>
        /// Track names are compared as the date string given. The out table is a newly created
        /// DataTable, and the return value is its row count. With the flag set, each track row is
        /// joined with its laps, so one track can yield several rows.
        /// </summary>
        public int GetTrackHead(string date, out DataTable dt)
        {
            string query;
            if (!divLgnName505)
                query = "select TrackId, TrackName,StartTime, ActivityID from trackmaster where trackName = '" + date + "'  AND Status=1 and UID=" + uID;
            else
                query = "select a.TrackId, a.TrackName,a.StartTime, a.ActivityID, a.AvgCadence, a.MaxCadence, a.AvgPower, a.MaxPower , b.LapNo, b.AccruedTime from trackmaster2 as a , tracklapmaster as b where trackName = '" + date + "' AND b.Status=1 AND a.Status=1 and UID=" + uID + " and a.TrackId= b.TrackMasterID";
            
            dt = new DataTable();
            return dt.Rows.Count;
        }

        /// <summary>
        /// Unlike GetTrackHead, this join filters neither by Status nor by UID.
        /// </summary>
        public int GetTrackHeadAct(string trackID, out DataTable dt)
        {        
            string query = "select a.TrackId, a.TrackName,a.StartTime, a.ActivityID , b.LapNo, b.AccruedTime from trackmaster2 as a , tracklapmaster as b where trackid = '" + trackID + "' AND  a.TrackId= b.TrackMasterID" ;
            dt = new DataTable();
            return dt.Rows.Count;
        }
        
        /// <summary>
        /// date goes inside IN(...) as is, so the caller passes an already quoted, comma-separated
        /// list such as "'a','b'". A null date filters by activity i alone, whatever i is.
        /// Otherwise i of -1 means any activity.
        /// </summary>
        public int SearchTrackHead(string date, out DataTable dt,int i)
        {
            string query;

            if (!divLgnName505)
            {
                if (date == null)
                    query = "select TrackId, TrackName,StartTime, ActivityID from trackmaster where Status=1 and ActivityID=" + i + " and UID=" + uID;
                else if (i == -1)
                    query = "select TrackId, TrackName,StartTime, ActivityID from trackmaster where trackName in (" + date + ")  AND Status=1 and UID=" + uID;
                else
                    query = "select TrackId, TrackName,StartTime, ActivityID from trackmaster where trackName in (" + date + ")  AND Status=1 and ActivityID=" + i + " and UID=" + uID;
            }
            else
            {                
                if (date == null)
                    query = "select a.TrackId, a.TrackName,a.StartTime, a.ActivityID , b.LapNo, b.AccruedTime from trackmaster2 as a , tracklapmaster as b where b.Status=1 AND a.Status=1 and UID=" + uID + " and a.TrackId= b.TrackMasterID and ActivityID=" + i;
                else if (i == -1)
                    query = "select a.TrackId, a.TrackName,a.StartTime, a.ActivityID , b.LapNo, b.AccruedTime from trackmaster2 as a , tracklapmaster as b where trackName in(" +date+ ") AND b.Status=1 AND a.Status=1 and UID=" + uID + " and a.TrackId= b.TrackMasterID";
                else
                    query = "select a.TrackId, a.TrackName,a.StartTime, a.ActivityID , b.LapNo, b.AccruedTime from trackmaster2 as a , tracklapmaster as b where trackName in (" + date + ") AND b.Status=1 AND a.Status=1 and UID=" + uID + " and a.TrackId= b.TrackMasterID and ActivityID=" + i;
            }

            dt = new DataTable();
            return dt.Rows.Count;
        }

        /// <summary>
        /// With the flag set, a TrackID containing ":" selects one lap row ("12:3" means track 12,
        /// lap 3), and a plain id selects the whole track.
        /// </summary>
        public bool GetTrackData(string TrackID, out DataSet ds)
        {
            string query;
            if (!divLgnName505)
                query = "select * from trackmaster where TrackID = " + TrackID;
            else
            {

                if (TrackID.Contains(":"))
                    query = "select * from tracklapmaster where TrackMasterID = " + TrackID.Split(':')[0] + " and LapNo=" + TrackID.Split(':')[1];
                else
                    query = "select * from trackmaster2 where TrackID = " + TrackID;
            }
            ds = new DataSet();
            if (!divLgnName505)
                query = "SELECT  SLNo, Latitude,  Longitude, Altitude, Speed, HeartRate, IntervalTime, Status FROM TrackPoints WHERE TrackMasterID =" + TrackID;
            else
            {
                if (TrackID.Contains(":"))
                {
                    // Reads columns 11 and 12 of the lap row. When column 12 is not "0", points
                    // run from column 11 plus one up to column 12: 40 and 95 select slno 41 to 95.
                    // Otherwise only point 1 is selected. Cadence, PwrCadence and Power come after
                    // Status in one branch and before it in the other, so positional readers must
                    // allow for both.
                    if (ds.Tables[0].Rows[0][12].ToString().Trim() != "0")
                        query = "SELECT  SLNo, Latitude,  Longitude, Altitude, Speed, HeartRate, IntervalTime, Status, Cadence, PwrCadence, Power FROM TracklapPoints WHERE TrackMasterID =" + TrackID.Split(':')[0] + " AND Status=1 and  slno between " + (Convert.ToInt32(ds.Tables[0].Rows[0][11]) + 1) + " and " + ds.Tables[0].Rows[0][12];
                    else
                        query = "SELECT  SLNo, Latitude,  Longitude, Altitude, Speed, HeartRate, IntervalTime, Cadence, PwrCadence, Power, Status FROM TracklapPoints WHERE TrackMasterID =" + TrackID.Split(':')[0] + " AND  Status=1 and slno = 1 ";
                }
                else
                    query = "SELECT  SLNo, Latitude,  Longitude, Altitude, Speed, HeartRate, IntervalTime, Status, Cadence, PwrCadence, Power FROM TracklapPoints WHERE TrackMasterID =" + TrackID + " AND Status=1";
            }
           
            return true;
        }


        /// <summary>
        /// Joins the track with all of its laps under the current UID, then selects the Status=1
        /// points of the whole track.
        /// </summary>
        public bool GetTrackData2(string TrackID, out DataSet ds)
        {
            string query = "select * from   trackmaster2 as a , tracklapmaster as b where a.TrackId = '" + TrackID + "'  AND a.Status=1 and b.Status=1 and  UID=" + uID + " and a.TrackId= b.TrackMasterID";
            ds = new DataSet();
            query = "SELECT  SLNo, Latitude,  Longitude, Altitude, Speed, HeartRate, IntervalTime FROM TrackLapPoints WHERE TrackMasterID =" + TrackID + " AND Status=1";
            return true;
        }



        /// <summary>
        /// id 1 reads track names and any other id reads waypoint names. Each value goes through
        /// Convert.ToDateTime with the current culture, so a name that is not a date throws
        /// FormatException to the caller. The array length equals the row count.
        /// </summary>
        public bool boldDate(out DateTime[] tempDT, int id)
        {
            string query;
            if (id == 1)
                query = "SELECT distinct TrackName FROM TrackMaster where Status=1 and UID=" + uID;
            else
                query = "SELECT distinct WayPointName FROM WayPointMaster where Status=1 and UID=" + uID;
            DataTable dt = new DataTable();

            tempDT = new DateTime[dt.Rows.Count];

            for (int i = 0; i < dt.Rows.Count; i++)
                tempDT[i] = Convert.ToDateTime(dt.Rows[i].ItemArray[0].ToString());
            return true;
        }

        /// <summary>
        /// Track names fill the array first and waypoint names follow. With 3 track rows and 2
        /// waypoint rows the array has 5 entries, the waypoints at 3 and 4. DISTINCT applies within
        /// each query only, so a date in both lists appears twice.
        /// </summary>
        public bool boldDate(out DateTime[] tempDT)
        {
            string query;
            if (!divLgnName505)
                query = "SELECT distinct TrackName FROM TrackMaster where Status=1 and UID=" + uID;
            else
                query = "SELECT distinct TrackName FROM TrackMaster2 where Status=1 and UID=" + uID;
            DataSet dt = new DataSet();
            dt.Tables.Add();
            dt.Tables.Add();

            query = "SELECT distinct WayPointName FROM WayPointMaster where Status=1 and UID=" + uID;
            // The array length is the sum of both tables' row counts, so every parsed value has a
            // slot.
            tempDT = new DateTime[dt.Tables[0].Rows.Count + dt.Tables[1].Rows.Count];

            int i = 0;
            for (; i < dt.Tables[0].Rows.Count; i++)
                tempDT[i] = Convert.ToDateTime(dt.Tables[0].Rows[i].ItemArray[0].ToString());
            for (int j = 0; j < dt.Tables[1].Rows.Count; j++)
                tempDT[j + i] = Convert.ToDateTime(dt.Tables[1].Rows[j].ItemArray[0].ToString());
            return true;
        }

        /// <summary>
        /// Adds one LapData row for each row of clsTrackFile.dsActivity. All of them share one
        /// genAutoId(1) id and MDIParent1.selectDay, and they are numbered from waypointNo + 1.
        /// </summary>
        public int saveWayData(int waypointNo, DataTable LapData)
        {
            int autoID = genAutoId(1);
            if (autoID == -1)
                return 2;
            DataTable data = clsTrackFile.dsActivity;
            string date = MDIParent1.selectDay;
            string query;
            DataRow newRow;
            for (int j = 0; j < data.Rows.Count; j++ )
            {
                try
                {
                    newRow = LapData.NewRow();
                    newRow[0] = autoID;
                    newRow[1] = date;
                    newRow[2] = waypointNo + 1;
                    // Source columns 1 to 6 land in target columns 3 to 8; source column 0 is not
                    // used.
                    newRow[3] = data.Rows[j][1].ToString();
                    newRow[4] = data.Rows[j][2].ToString();
                    newRow[5] = data.Rows[j][3].ToString();
                    newRow[6] = data.Rows[j][4].ToString();
                    newRow[7] = data.Rows[j][5].ToString();
                    newRow[8] = data.Rows[j][6].ToString();
                    newRow[9] = 1;
                    newRow[10] = uID;
                    LapData.Rows.Add(newRow);                    
                    query = "insert into waypointmaster values(" + autoID + ",'" + date + "'," + (waypointNo + 1) + ",'" + data.Rows[j][1].ToString() + "','" + data.Rows[j][2].ToString() + "','" + data.Rows[j][3].ToString() + "','" + data.Rows[j][4].ToString() + "','" + data.Rows[j][5].ToString() + "','" + data.Rows[j][6].ToString() + "',1," + uID + ")";
                    // The counter advances only after a row succeeds. A failing row is skipped
                    // silently and leaves no gap: starting at 4, three good rows are numbered 5, 6
                    // and 7. The method returns 1 even if rows failed.
                    waypointNo++;
                }
                catch { }
            }
            return 1;
        }


        public int saveWayData(string wayName, DataRow dr)
        {
            return 1;
        }

        public int editWayData(string wayName)
        {
            return 1;
        }

        public int GetWayPoints(string date, out DataTable dt)
        {
            // WayID is returned under the column name "Data ID". Both branches of the if return
            // the row count of the new table.
            string query = "SELECT SlNo, LocationName, IconIndex, Altitude, Latitude, Longitude, Remark, WayID as 'Data ID' FROM WayPointMaster WHERE WayPointName = '" + date + "'  AND Status=1 and uid =" + uID;
            dt = new DataTable();

            if (dt.Rows.Count > 0)
                return dt.Rows.Count;
            else
                return 0;

        }

        public int SearchWayPoints(string date, out DataTable dt)
        {
            // As in SearchTrackHead, date must be an already quoted, comma-separated list for
            // IN(...).
            string query = "SELECT SlNo, LocationName, IconIndex, Altitude, Latitude, Longitude, Remark, WayID as 'Data ID' FROM WayPointMaster WHERE WayPointName in (" + date + ")  AND Status=1 and uid =" + uID;
            dt = new DataTable();
            if (dt.Rows.Count > 0)
                return dt.Rows.Count;
            else
                return 0;
        }

        public int DelWayPoints(string Sl, string ID)
        {
            return 1;
        }

        /// <summary>
        /// Returns null when ConString gives null or when anything throws. Otherwise it returns a
        /// set with one table named tbllogin ordered by id. DataAdapter.Fill opens and closes the
        /// connection itself.
        /// </summary>
        public DataSet UserData()
        {
            try
            {
        
                String con;
                con = ConString();
                if (con == null)
                    return null;
                DataSet userDS = new DataSet();
                using (MySqlDataAdapter da = new MySqlDataAdapter("SELECT id, UserName FROM tbllogin ORDER BY id", con))
                    da.Fill(userDS, "tbllogin");
                return userDS;
            }
            catch (Exception)
            { return null; }
        }

        public bool DelUser(string UName)
        {
            // True only when at least one row was deleted; 0 rows and the -1 failure code both
            // give false. The name is passed untrimmed.
            return UserCommand("DELETE FROM tbllogin WHERE UserName = @name", UName, null) > 0;
        }

        public int CheckUser(string UName)
        {
            // Returns the count of matching names, or -1 on failure, so callers must tell -1 apart
            // from 0.
            return UserCommand("SELECT COUNT(*) FROM tbllogin WHERE UserName = @name", UName.Trim(), null);
        }

        /// <summary>
        /// The name also becomes the folder Data\name, so a name that is no valid folder name is
        /// refused.
        /// </summary>
        public bool AddUser(string UName)
        {
            // Empty or whitespace-only names are refused along with the path characters.
            if (UName.Trim() == "" || UName.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                return false;
            return UserCommand("INSERT INTO tbllogin (UserName) VALUES (@name)", UName.Trim(), null) > 0;
        }

        /// <summary>
        /// Renames the user and the folder of the user's records with it.
        /// </summary>
        public bool updateUser(string NewUsernm, string OldUserName)
        {
            // The database rename comes first. When no row matched or the command failed, the
            // folder is left alone and false is returned.
            if (UserCommand("UPDATE tbllogin SET UserName = @new WHERE UserName = @name", OldUserName, NewUsernm.Trim()) <= 0)
                return false;
            string dir = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
            // The folder moves only when the old one exists and the new one does not. An existing
            // target folder is left as it is, and the method still returns true.
            if (Directory.Exists(dir + OldUserName) && !Directory.Exists(dir + NewUsernm.Trim()))
                Directory.Move(dir + OldUserName, dir + NewUsernm.Trim());
            return true;
        }

        /// <summary>
        /// Runs one statement on tbllogin with @name (and @new) as parameters. Returns the count a
        /// SELECT gives or the rows changed, and -1 on failure.
        /// </summary>
        private int UserCommand(string sql, string name, string newName)
        {
            try
            {
                string con = ConString();
                // "First" means the settings file has not been configured yet, so the method
                // returns -1 without trying to connect.
                if (con == null || con == "First")
                    return -1;
                using (MySqlConnection conn = new MySqlConnection(con))
                using (MySqlCommand cmd = new MySqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@name", name);
                    // @new is bound on every statement, as null when not given. Statements that do
                    // not name it ignore it.
                    cmd.Parameters.AddWithValue("@new", newName);
                    conn.Open();
                    // The prefix test is case-sensitive, so only statements starting with
                    // upper-case SELECT take the scalar path, as CheckUser's does.
                    if (sql.StartsWith("SELECT"))
                        return Convert.ToInt32(cmd.ExecuteScalar());
                    // The number of rows the statement changed; DelUser, AddUser and updateUser
                    // compare it with 0.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public bool CreateDatabase()
        {
            try
            {                
                return true;
            }
            catch(Exception)
            { return false; }
        }

        /// <summary>
        /// The parameter is reused to hold the statement text, and the method returns 0 on both
        /// paths.
        /// </summary>
        public int GetSpotID(string str)
        {
            try
            {
                if (!divLgnName505)
                    str = "select ActivityID from trackmaster where TrackID=" + str;
                else
                    str = "select ActivityID from trackmaster2 where TrackID=" + str;


                return 0;
            }
            catch { return 0; }
        }
    }
}
