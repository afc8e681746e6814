/*
 * Runs SqliteHelper against a fresh SQLite file for each test: xUnit builds this class anew for
 * every test, the constructor creates table T, and Dispose closes the connection and deletes the
 * file. The tests cover the row counts from ExecDataBySql, every read method, blob parameters and
 * the all-or-nothing batch of ExecDataBySqls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using OBSAREL.Data;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class SqliteHelperTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly SqliteHelper db;

        public SqliteHelperTests()
        {
            db = new SqliteHelper(path);
            db.ExecDataBySql("CREATE TABLE T (ID INTEGER PRIMARY KEY, NAME TEXT, DATA BLOB)");
        }

        public void Dispose()
        {
            // The connection is disposed before the delete so that the file is released first.
            db.Conn.Dispose();
            File.Delete(path);
        }

        [Fact]
        public void WritesAndReadsBackThroughEveryRead()
        {
            // ExecDataBySql returns the number of affected rows, which is 1 for one insert or one
            // updated row.
            Assert.Equal(1, db.ExecDataBySql("INSERT INTO T (ID, NAME) VALUES (1, 'a')"));

            Assert.Equal("a", db.GetDataSet("SELECT NAME FROM T", "T").Tables["T"].Rows[0]["NAME"]);
            Assert.Equal("a", db.GetDataTable("SELECT NAME FROM T", "T").Rows[0]["NAME"]);
            using (SQLiteDataReader reader = db.GetDataReader("SELECT NAME FROM T"))
            {
                Assert.True(reader.Read());
                Assert.Equal("a", reader.GetString(0));
            }
            Assert.Equal(1, db.ExecDataBySql("UPDATE T SET NAME = 'b'"));
            Assert.Equal("b", db.GetSingleObject("SELECT NAME FROM T"));
        }

        [Fact]
        public void StoresABlobThatReadsBackEqual()
        {
            byte[] data = { 0, 1, 2, 255 };

            db.ExecDataBySql("INSERT INTO T (ID, DATA) VALUES (1, @data)", "@data", data);

            Assert.Equal(data, (byte[])db.GetSingleObject("SELECT DATA FROM T"));

            // The SQL uses a bare ? while the parameter is named @other, and the value is still
            // expected to land in row 2.
            db.ExecDataBySql("INSERT INTO T (ID, DATA) VALUES (2, ?)", "@other", new byte[] { 9 });

            Assert.Equal(new byte[] { 9 }, (byte[])db.GetSingleObject("SELECT DATA FROM T WHERE ID = 2"));
        }

        [Fact]
        public void ExecDataBySqlsCommitsABatchOrKeepsNoneOfIt()
        {
            List<string> good = new List<string> { "INSERT INTO T (ID) VALUES (1)", "INSERT INTO T (ID) VALUES (2)" };
            Assert.True(db.ExecDataBySqls(good));
            // After a successful batch it returns true and the list is left empty.
            Assert.Empty(good);

            List<string> bad = new List<string> { "INSERT INTO T (ID) VALUES (3)", "INSERT INTO NO_SUCH_TABLE VALUES (4)" };
            // The second statement fails, so the call returns false, the list is still emptied,
            // and the first insert is rolled back.
            Assert.False(db.ExecDataBySqls(bad));
            Assert.Empty(bad);

            // SQLite's COUNT(*) comes back as a long, hence 2L; only the two rows from the good
            // batch remain.
            Assert.Equal(2L, db.GetSingleObject("SELECT COUNT(*) FROM T"));
        }

        [Fact]
        public void GetDataTableWithParametersReadsTheMatchingRows()
        {
            db.ExecDataBySql("INSERT INTO T (ID, NAME) VALUES (1, 'a')");
            db.ExecDataBySql("INSERT INTO T (ID, NAME) VALUES (2, 'b')");

            // The array binds @id to 2, so only row 2 matches.
            DataTable table = db.GetDataTable("SELECT NAME FROM T WHERE ID = @id", new[] { new SQLiteParameter("@id", 2) });

            Assert.Equal("b", table.Rows.Cast<DataRow>().Single()["NAME"]);
        }
    }
}
