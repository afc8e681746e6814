/*
 * Reads the SYS_MODULE table of the shared database from ClientHelper.getDB into a dictionary that
 * maps each module number to its function class name.
 */
using System.Collections.Generic;
using System.Data;
using OBSAREL.Utils;

namespace OBSAREL.Data
{
    /// <summary>
    /// 默认数据库的公共查询
    /// </summary>
    public class DBCommon
    {
        /// <summary>
        /// 获取模块列表：模块编号 → 功能类名。
        /// </summary>
        public static Dictionary<string, string> getModuleList()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            DataTable dt = ClientHelper.getDB().GetDataTable("SELECT MODULE_NO, FUN_CLASS_NAME FROM SYS_MODULE", "SYS_MODULE");
            foreach (DataRow row in dt.Rows)
            {
                // A repeated MODULE_NO makes Dictionary.Add throw ArgumentException, so each
                // module number must be unique in the table.
                list.Add(row["MODULE_NO"].ToString(), row["FUN_CLASS_NAME"].ToString());
            }
            return list;
        }
    }
}
