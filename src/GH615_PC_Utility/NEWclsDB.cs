using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace GH615_PC_Utility
{
    /// <summary>
    /// The record store. A download fills the three staging tables for one training record, and
    /// SaveToFile writes them as one XML file under Data\&lt;user&gt;\[GH625\]&lt;yyyy&gt;\&lt;M-d&gt;\, which
    /// GetTrackHead and GetTrackAll read back. The user profiles are clsDB's.
    /// </summary>
    class NEWclsDB : clsDB
    {
        public static DataTable dtTrackHead = new DataTable("trackHead");
        public static DataTable dtTrackLapHeads = new DataTable("trackLapMaster");
        public static DataTable dtTrackPoints = new DataTable("TrackFileItem");

        /// <summary>
        /// Creates the staging tables. The lap and point tables take the layout of the download's
        /// own tables (clsTrackFile.dtTrackLap / dtTrackFile), which depends on the model, so
        /// ImportRow copies every column the parsers fill.
        /// </summary>
        public void dtTrackHeadInt()
        {
            dtTrackHead = new DataTable("trackHead");
            foreach (string col in new string[] { "TrackID", "TrackName", "StartTime", "TotalTime", "TotalDistance", "Calory", "MaxSpeed", "MaxHR", "AvgHR", "TotalPoint", "LapCount", "WatchIndex", "HeaderDetails" })
                dtTrackHead.Columns.Add(col);
            dtTrackLapHeads = clsTrackFile.dtTrackLap.Clone();
            dtTrackPoints = clsTrackFile.dtTrackFile.Clone();
        }

        /// <summary>
        /// The same for the GH-625, whose download tables have the short lap and point layout.
        /// </summary>
        public void dtTrackHeadInt1()
        {
            dtTrackHeadInt();
        }

        /// <summary>
        /// Folder of the logged-in user's records; the GH-625 keeps its own.
        /// </summary>
        public static string TrackFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + uName + "\\";
            if (divLgnName625)
                dir += "GH625\\";
            return dir;
        }

        /// <summary>
        /// Writes the record just parsed for head x of clsTrackFile.dtTrackHead (key
        /// "yyyy-M-d,h:m:s,index") as Data\...\yyyy\M-d\yyMdHHmmss.xml: the header row, the laps and
        /// the points, and a note the file already had. Runs on the download thread, so it
        /// logs instead of showing errors.
        /// </summary>
        public bool SaveToFile(int x)
        {
            try
            {
                if (dtTrackPoints.Rows.Count == 0 || dtTrackLapHeads.Rows.Count == 0)
                    return false;
                string[] key = clsTrackFile.dtTrackHead.Rows[x][0].ToString().Split(',');
                string details = clsTrackFile.dtTrackHead.Rows[x][1].ToString();
                string[] det = details.Split('|');
                string time = TimeSpan.Parse(key[1]).ToString(@"hh\:mm\:ss");
                string name = key[0].Substring(2).Replace("-", "") + time.Replace(":", "");

                dtTrackHead.Rows.Clear();
                dtTrackHead.Rows.Add(name, key[0], time, det[0], det[1], det[2], det[3], det[4], det[5],
                    dtTrackPoints.Rows.Count, dtTrackLapHeads.Rows.Count, key[2], details);

                string folder = TrackFolder() + key[0].Split('-')[0] + "\\" + key[0].Remove(0, 5);
                string file = folder + "\\" + name + ".xml";
                DataSet ds = new DataSet("GH_TrackRecord");
                ds.Tables.Add(dtTrackHead.Copy());
                ds.Tables.Add(dtTrackLapHeads.Copy());
                ds.Tables.Add(dtTrackPoints.Copy());
                Directory.CreateDirectory(folder);
                if (File.Exists(file))
                {
                    DataSet old = new DataSet();
                    old.ReadXml(file);
                    if (old.Tables.Count == 4 && old.Tables[3].TableName == "tblnote")
                        ds.Tables.Add(old.Tables[3].Copy());
                    File.SetAttributes(file, FileAttributes.Normal);
                }
                ds.WriteXml(file, XmlWriteMode.IgnoreSchema);
                File.SetAttributes(file, FileAttributes.ReadOnly);
                return true;
            }
            catch (Exception ex)
            {
                StreamWriter stres = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                stres.WriteLine(DateTime.Now);
                stres.WriteLine(ex.ToString());
                stres.WriteLine("-------------------------------------------");
                stres.Close();
                return false;
            }
        }

        /// <summary>
        /// Lists the records stored for one day ("yyyy-M-d"): one row each, [0] the file name,
        /// [1] the date, [2] the start time, in start-time order. Returns the count.
        /// </summary>
        public new int GetTrackHead(string date, out DataTable dt)
        {
            dt = new DataTable("trackHead");
            dt.Columns.Add("TrackID");
            dt.Columns.Add("TrackName");
            dt.Columns.Add("StartTime");
            string folder = TrackFolder() + date.Split('-')[0] + "\\" + date.Remove(0, 5);
            if (!Directory.Exists(folder))
                return 0;
            List<string> files = new List<string>(Directory.GetFiles(folder, "*.xml"));
            files.Sort();
            foreach (string file in files)
            {
                try
                {
                    DataSet ds = new DataSet();
                    ds.ReadXml(file);
                    DataRow head = ds.Tables[0].Rows[0];
                    if (ds.Tables[0].Columns.Count < 10 || head[9].ToString() == "0")
                        continue;
                    dt.Rows.Add(head[0], date, head[2]);
                }
                catch (Exception)
                {
                }
            }
            return dt.Rows.Count;
        }

        /// <summary>
        /// Reads the records named by keys ("yyyy-M-d,name|..." or a single "yyyy-M-d,name") into
        /// fresh tables, in key order: [0] the header rows, [1] the laps, [2] the points, and [3]
        /// "tblnote" when the first file has a note. Returns the number read, or 0 when any key
        /// cannot be read.
        /// </summary>
        public int GetTrackAll(string keys, out DataSet ds)
        {
            ds = new DataSet("GH_TrackRecord");
            try
            {
                int count = 0;
                foreach (string part in keys.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string date = part.Split(',')[0];
                    string file = TrackFolder() + date.Split('-')[0] + "\\" + date.Remove(0, 5) + "\\" + part.Substring(date.Length + 1) + ".xml";
                    DataSet one = new DataSet();
                    one.ReadXml(file);
                    if (count == 0)
                    {
                        foreach (DataTable table in one.Tables)
                            ds.Tables.Add(table.Copy());
                    }
                    else
                    {
                        for (int t = 0; t < 3; t++)
                            foreach (DataRow row in one.Tables[t].Rows)
                                ds.Tables[t].ImportRow(row);
                    }
                    count++;
                }
                return count;
            }
            catch (Exception)
            {
                ds = new DataSet("GH_TrackRecord");
                return 0;
            }
        }
    }
}
