/*
 * Runs NEWclsDB's profile calls (add, look up, rename, list and delete) against a live database.
 * Before each test it writes a new connection file and removes any Tester and Tester2 rows, so
 * every test starts with neither user present. The last test points clsDB.connString at a closed
 * port and expects null and false rather than an exception.
 */
using System;
using System.Data;
using System.IO;
using GH615_PC_Utility;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// The login screen's profile jobs against the MariaDB that test.sh starts (DB_PASSWORD, DB_PORT).
    /// </summary>
    public class ProfileTests
    {
        private readonly NEWclsDB db = new NEWclsDB();

        public ProfileTests()
        {
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "DBCon");
            // The password and port come from the environment, falling back to gh615 and 3307 when
            // they are unset.
            db.writeConnFile(Environment.GetEnvironmentVariable("DB_PASSWORD") ?? "gh615", Convert.ToInt32(Environment.GetEnvironmentVariable("DB_PORT") ?? "3307"));
            clsDB.connString = null;
            // Deleting in a loop until CheckUser reports zero also removes duplicate rows of the
            // same name.
            foreach (string name in new[] { "Tester", "Tester2" })
                while (db.CheckUser(name) > 0)
                    db.DelUser(name);
        }

        private int Listed(string name)
        {
            DataSet ds = db.UserData();
            Assert.Equal("tbllogin", ds.Tables[0].TableName);
            // Counts the tbllogin rows whose UserName equals the name, using DataTable.Select's
            // filter syntax.
            return ds.Tables[0].Select("UserName = '" + name + "'").Length;
        }

        [Fact]
        public void AddRenameDeleteProfile()
        {
            Assert.True(db.AddUser("Tester"));
            Assert.Equal(1, Listed("Tester"));
            // The test expects the lookup to ignore both case and the trailing space.
            Assert.Equal(1, db.CheckUser("tester "));
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "Data/Tester/2026");
            // updateUser takes the new name first. The rename must also carry the user's Data
            // folder across, subfolder included.
            Assert.True(db.updateUser("Tester2", "Tester"));
            Assert.Equal(0, Listed("Tester"));
            Assert.Equal(1, Listed("Tester2"));
            Assert.True(Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "Data/Tester2/2026"));
            Assert.True(db.DelUser("Tester2"));
            Assert.Equal(0, db.CheckUser("Tester2"));
            Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "Data/Tester2", true);
        }

        [Fact]
        public void NameThatIsNoFolderNameIsRefused()
        {
            // A name containing a slash and a name of only spaces must both be refused, and
            // nothing may be stored for them.
            Assert.False(db.AddUser("Tes/ter"));
            Assert.False(db.AddUser("  "));
            Assert.Equal(0, db.CheckUser("Tes/ter"));
        }

        [Fact]
        public void UnreachableDatabaseGivesNull()
        {
            // Nothing can be reached on port 1. The finally block clears connString again so later
            // tests do not inherit this string.
            clsDB.connString = "server=localhost;database=zenvatogh615;port=1;password=x;user id=root;";
            try
            {
                Assert.Null(db.UserData());
                Assert.False(db.AddUser("Tester"));
            }
            finally
            {
                clsDB.connString = null;
            }
        }
    }
}
