using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OBSAREL.Data;
using OBSAREL.Utils;

namespace Example
{
    /// <summary>
    /// Creates the default database, adds the module given on the command line
    /// (Example.exe MODULE_NO FUN_CLASS_NAME), and shows the module list in the OBSAREL message box.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            SqliteHelper db = ClientHelper.getDB();
            db.ExecDataBySql(File.ReadAllText(Application.StartupPath + @"\inner.sql"));
            if (args.Length >= 2)
            {
                db.Cmd.Parameters.AddWithValue("@no", args[0]);
                db.Cmd.Parameters.AddWithValue("@name", args[1]);
                db.ExecDataBySql("INSERT OR REPLACE INTO SYS_MODULE (MODULE_NO, FUN_CLASS_NAME) VALUES (@no, @name)");
                db.Cmd.Parameters.Clear();
            }

            string modules = string.Join(Environment.NewLine, ClientHelper.GetModuleList().Select(m => m.Key + " " + m.Value));
            Console.WriteLine(modules);
            Console.WriteLine(ClientHelper.ShowMessageBox(modules, OBSARELMessageButton.OKCancel));
            ClientHelper.closeDB();
        }
    }
}
