/*
 * Fills the shared default database with two known modules and checks that
 * ClientHelper.GetModuleList returns exactly those, keyed by module number.
 */
using System;
using System.IO;
using OBSAREL.Data;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class ModuleListTests
    {
        [Fact]
        public void GetModuleListReadsTheModulesOfTheDefaultDatabase()
        {
            // The build puts inner.sql beside the tests; inner.dll goes to the startup folder,
            // which under dotnet test is the test host's.
            SqliteHelper db = ClientHelper.getDB();
            db.ExecDataBySql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inner.sql")));
            // Emptying SYS_MODULE after running the script removes any rows already there, so
            // exactly two modules remain.
            db.ExecDataBySql("DELETE FROM SYS_MODULE");
            foreach (string[] module in new[] { new[] { "M01", "Robot.ArmForm" }, new[] { "M02", "Robot.LegForm" } })
            {
                db.Cmd.Parameters.AddWithValue("@no", module[0]);
                db.Cmd.Parameters.AddWithValue("@name", module[1]);
                db.ExecDataBySql("INSERT INTO SYS_MODULE (MODULE_NO, FUN_CLASS_NAME) VALUES (@no, @name)");
                // The command is shared, so clearing it stops @no and @name from being added a
                // second time for the next row.
                db.Cmd.Parameters.Clear();
            }
            // ModuleList holds a cached result; setting it to null forces a fresh read of the
            // table.
            ClientHelper.ModuleList = null;

            var modules = ClientHelper.GetModuleList();

            Assert.Equal(2, modules.Count);
            Assert.Equal("Robot.ArmForm", modules["M01"]);
            Assert.Equal("Robot.LegForm", modules["M02"]);
        }
    }
}
