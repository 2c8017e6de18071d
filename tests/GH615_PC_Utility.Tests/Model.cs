using System;
using System.IO;
using System.Resources;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// Logs a test in as LoginForm's Login button does: one model's flags, the user name, and the
    /// resources the forms read.
    /// </summary>
    internal static class Model
    {
        /// <param name="model">505, 625, 580P, 580B, 625XT or 1000, the order of LoginForm's list.</param>
        public static void LogIn(string model, string user = "Tester")
        {
            clsDB.divMorePoints = clsDB.divLgnName625XT = clsDB.divLgnName580B = clsDB.divLgnName580P = clsDB.divLgnName1000 = clsDB.divLgnName625 = clsDB.divLgnName505 = false;
            switch (model)
            {
                case "505": clsDB.divLgnName505 = true; break;
                case "625": clsDB.divLgnName625 = true; break;
                case "580P": clsDB.divLgnName580P = true; break;
                case "580B": clsDB.divLgnName580B = true; break;
                case "1000": clsDB.divLgnName1000 = true; break;
                default: clsDB.divLgnName625XT = clsDB.divMorePoints = true; break;
            }
            clsDB.uName = user;
            clsDB.divName505 = clsDB.divLgnName505;
            clsDB.divName625 = clsDB.divLgnName625;
            clsDB.divName1000 = clsDB.divLgnName1000;
            clsDB.divName580P = clsDB.divLgnName580P;
            clsDB.divName580B = clsDB.divLgnName580B;
            clsDB.divName625XT = clsDB.divLgnName625XT;
            clsDB.CultureInfo = "en";
            clsDB.rm = new ResourceManager("GH615_PC_Utility.Resource", typeof(LoginForm).Assembly);
        }

        /// <summary>
        /// Deletes a test user's records, which the program leaves read-only.
        /// </summary>
        public static void DeleteUserFolder(string user)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory + "Data/" + user + "/";
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(folder, true);
        }
    }
}
