/*
 * Sets up a disposable SQLite database for tests. Make writes a uniquely named temp file, then has
 * Execute run schema.sql from the test output folder plus the seed rows in one script. Execute
 * expands '#nn' tokens through Id before running the SQL, so the same fixed GUIDs can be rebuilt
 * in assertions.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace LanroZo.Tests
{
    //===========================================
    // TestPad
    // - a PAD file made from schema.sql in a temp file, with the rows the tests read;
    //   in SQL, '#nn' stands for the GUID Id(nn)
    //===========================================
    static class TestPad
    {
        /// <summary>
        /// Rows refer to each other by '#nn'. Each LINK row pairs two such ids, for example '#21'
        /// with '#01'.
        /// </summary>
        const string DATA = @"
INSERT INTO USERS VALUES ('chris', 'secret');
INSERT INTO CONTACT VALUES ('#01', 'Ann'), ('#02', 'Bob'), ('#03', 'Cid');
INSERT INTO COMPANY VALUES ('#11', 'Acme'), ('#12', 'Bolt');
INSERT INTO GRP VALUES ('#21', 'Sales', NULL), ('#22', 'B names', 'C.NAME LIKE ''B%''');
INSERT INTO OPPORTUNITY VALUES ('#31', 'Deal'), ('#32', 'Bid');
INSERT INTO ACTIVITY VALUES ('#41', 'Call', '2026-03-02 09:00', 0, 0), ('#42', 'Lunch', '2026-03-01 12:00', 0, 0),
    ('#43', 'Done', '2026-02-01 10:00', 1, 0), ('#44', 'Fair', '2026-04-01 00:00', 0, 1);
INSERT INTO NOTE VALUES ('#51', 'Met Ann');
INSERT INTO HISTORY VALUES ('#61', 'Called Ann');
INSERT INTO LINK VALUES ('#21', '#01'), ('#21', '#31'), ('#21', '#11'), ('#11', '#01'), ('#11', '#31'), ('#41', '#21'), ('#01', '#03'),
    ('#51', '#01'), ('#51', '#11'), ('#51', '#21'), ('#51', '#31'), ('#61', '#01'), ('#61', '#11'), ('#61', '#21'), ('#61', '#31');";

        public static Guid Id(int iNumber)
        {
            // The last twelve hex digits are the zero-padded number, so Id(41) gives
            // 00000000-0000-0000-0000-000000000041. Only 0 to 99 fit.
            return Guid.Parse("00000000-0000-0000-0000-0000000000" + iNumber.ToString("D2"));
        }

        public static string Make()
        {
            // A fresh GUID name per call keeps tests from sharing a database.
            string sPadFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pad");
            Execute(sPadFile, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + DATA);
            return sPadFile;
        }

        public static void Execute(string sPadFile, string sSql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + sPadFile))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                // The pattern takes exactly two digits, so '#21' becomes Id(21)'s text.
                cmd.CommandText = Regex.Replace(sSql, "#(\\d\\d)", m => Id(int.Parse(m.Groups[1].Value)).ToString());
                cmd.ExecuteNonQuery();
            }
        }
    }
}
