/*
 * Wraps one SQLite connection and one reusable command for this application's data access, and
 * declares plain data classes for configuration records. Every query method writes its SQL into
 * the shared command, opens the connection only if it is closed, and most close it again in a
 * finally block, so an instance holds no open connection between calls. GetDataReader is the one
 * case that leaves the connection open: it stays open until the caller closes the returned reader.
 * Because the command and connection are instance fields, calls on one instance share their text,
 * parameters and transaction. The model classes form a tree: a PRODUCT_CONF holds lists of
 * PRODUCT_CONF_DETAIL and PROJECT_CONF, and each PROJECT_CONF holds PROJECT_CONF_DETAIL items.
 * Children point back to their parent both by an integer id and by an object reference.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Windows.Forms;
using OBSAREL.Data;


namespace OBSAREL.Data
{
    /// <summary>
    /// SQLite数据库操作类
    /// </summary>
    public class SqliteHelper
    {
        /// <summary>
        /// 数据库连接对象
        /// </summary>
        private SQLiteConnection m_Conn;

        /// <summary>
        /// SQL执行句柄
        /// </summary>
        private SQLiteCommand m_Cmd;

        /// <summary>
        /// 类构造函数(使用程序目录下的默认数据库文件) 
        /// </summary>
        public SqliteHelper()
        {
            try
            {
                // Only a connection string is built here. The connection is not opened, so a bad
                // path shows up only on the first call that opens it.
                SQLiteConnectionStringBuilder conn = new SQLiteConnectionStringBuilder();
                // The path is joined with a backslash, so it assumes Windows path separators.
                conn.DataSource = Application.StartupPath + @"\inner.dll";
                m_Conn = new SQLiteConnection(conn.ConnectionString);
                m_Cmd = new SQLiteCommand();
                m_Cmd.Connection = m_Conn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same setup as the default constructor, except that the caller chooses the database file.
        /// </summary>
        public SqliteHelper(string dbPath)
        {
            try
            {
                SQLiteConnectionStringBuilder conn = new SQLiteConnectionStringBuilder();
                conn.DataSource = dbPath;
                m_Conn = new SQLiteConnection(conn.ConnectionString);
                m_Cmd = new SQLiteCommand();
                m_Cmd.Connection = m_Conn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Exposes the shared connection. Code that uses it directly shares state with this helper,
        /// whose methods close it at the end of each call.
        /// </summary>
        public SQLiteConnection Conn
        {
            get { return m_Conn; }
        }
        public SQLiteCommand Cmd
        {
            get { return m_Cmd; }
        }

        /// <summary>
        /// 执行指定的SQL语句
        /// </summary>
        /// <param name="strSql">执行的SQL语句</param>
        /// <returns>受影响的行数</returns>
        public int ExecDataBySql(string strSql)
        {
            // Returns the affected row count from ExecuteNonQuery. If the connection is already
            // open it is reused, but it is still closed in the finally block, whether the
            // statement succeeds or throws.
            m_Cmd.CommandType = CommandType.Text;
            m_Cmd.CommandText = strSql;
            try
            {
                if (m_Conn.State == ConnectionState.Closed)
                    m_Conn.Open();
                return m_Cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_Conn.Close();
            }

        }
        public int ExecDataBySql(string strSql, string param, object data)
        {
            try
            {
                m_Cmd.CommandType = CommandType.Text;
                m_Cmd.CommandText = strSql;
                m_Cmd.Parameters.Clear();
                m_Cmd.Parameters.Add(param, DbType.Binary).Value = data;
                if (m_Conn.State == ConnectionState.Closed)
                    m_Conn.Open();
                return m_Cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_Conn.Close();
            }

        }
        /// <summary>
        /// 事务性执行一组sql语句，并返回是否操作成功
        /// </summary>
        /// <param name="strSqls">List 类型的</param>
        public bool ExecDataBySqls(List<string> strSqls)
        {
            // The connection is opened outside the try block. If opening fails, the exception
            // reaches the caller instead of a false result, and no transaction exists.
            if (m_Conn.State == ConnectionState.Closed)
                m_Conn.Open();
            SQLiteTransaction tran = m_Conn.BeginTransaction();
            try
            {
                // Attaching the transaction to the shared command makes every statement in the
                // loop run inside it.
                m_Cmd.Transaction = tran;
                // An empty list runs nothing, commits and returns true.
                foreach (string sql in strSqls)
                {
                    m_Cmd.CommandType = CommandType.Text;
                    m_Cmd.CommandText = sql;
                    m_Cmd.ExecuteNonQuery();
                }
                tran.Commit();
                return true;
            }
            catch
            {
                // A failure in any statement undoes all earlier ones. For example, with three
                // statements where the second fails, the first is rolled back and the third never
                // runs. The exception is swallowed, so the caller only sees false.
                tran.Rollback();
                return false;
            }
            finally
            {
                m_Conn.Close();
                // The caller's list is emptied after every call, whether it succeeded or failed,
                // so it cannot be passed again for a retry.
                strSqls.Clear();
            }
        }
        /// <summary>
        /// 获取DataSet
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <param name="strTable">DataSet表名称</param>
        /// <returns>DataSet</returns>
        public DataSet GetDataSet(string strSql, string strTable)
        {
            DataSet objDataSet = null;
            try
            {
                // Uses its own adapter on the connection, not the shared command. Fill opens a
                // closed connection and closes it again, so no explicit Open or Close is needed
                // here.
                SQLiteDataAdapter objDataAdapter = new SQLiteDataAdapter(strSql, m_Conn);
                objDataSet = new DataSet();
                objDataAdapter.Fill(objDataSet, strTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDataSet;
        }
        /// <summary>
        /// 获取DataReader
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>SqliteDataReader</returns>
        public SQLiteDataReader GetDataReader(string strSql)
        {
            m_Cmd.CommandType = CommandType.Text;
            m_Cmd.CommandText = strSql;
            try
            {
                if (m_Conn.State == ConnectionState.Closed)
                    m_Conn.Open();
                // CommandBehavior.CloseConnection ties the connection's lifetime to the reader.
                // The caller owns the reader and must close it to release the connection, which is
                // why there is no finally block here.
                return m_Cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行sql语句返回首行首列
        /// </summary>
        /// <param name="strSql">sql语句</param>
        public object GetSingleObject(string strSql)
        {
            object obj = null;
            m_Cmd.CommandType = CommandType.Text;
            m_Cmd.CommandText = strSql;
            try
            {
                if (m_Conn.State == ConnectionState.Closed)
                    m_Conn.Open();
                // ExecuteScalar gives the first column of the first row. It is null when the query
                // returns no rows and DBNull when that value is NULL.
                obj = m_Cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_Conn.Close();
            }
            return obj;
        }
        /// <summary>
        /// 获取DataTable(自定义SQL方式)
        /// </summary>
        /// <param name="strSqlCode">SQL语句</param>
        /// <param name="strTableName">表名称</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string strSqlCode, string strTableName)
        {
            DataTable objDataTable = null;
            SQLiteDataAdapter objAdapter = null;
            try
            {
                // Same approach as GetDataSet, but it fills a single table that carries the given
                // name.
                objAdapter = new SQLiteDataAdapter(strSqlCode, m_Conn);
                objDataTable = new DataTable(strTableName);
                objAdapter.Fill(objDataTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDataTable;
        }
        /// <summary>
        /// 获取DataTable(参数化SQL方式)
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <param name="inputParameters">SQL参数数组</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string strSql, SQLiteParameter[] inputParameters)
        {
            DataTable objDataTable = new DataTable();
            SQLiteDataAdapter objAdapter = null;
            try
            {
                // This overload goes through the shared command, so its text and parameters
                // replace whatever earlier calls left there.
                m_Cmd.CommandType = CommandType.Text;
                m_Cmd.CommandText = strSql;
                // The adapter is created before the parameters are added. It keeps a reference to
                // the same command, so Fill still sees the parameters added below.
                objAdapter = new SQLiteDataAdapter(m_Cmd);
                m_Cmd.Parameters.Clear();
                // A null array throws, and the exception is rethrown. An empty array runs the SQL
                // with no parameters.
                foreach (SQLiteParameter para in inputParameters)
                {
                    // Sets the caller's parameter objects themselves to Input before adding them.
                    para.Direction = ParameterDirection.Input;
                    m_Cmd.Parameters.Add(para);
                }
                objAdapter.Fill(objDataTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objDataTable;
        }
    }

    /// <summary>
    /// Header record holding two child lists.
    /// </summary>
    public class PRODUCT_CONF
    {
        #region Model
        private int _ID;
        private string _CONF_DM;
        private string _CONF_VER;
        private string _CONF_DESC;
        private int _PWD;
        private int _IS_VALID;
        private string _PG_CODE;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public string CONF_DM
        {
            set { _CONF_DM = value; }
            get { return _CONF_DM; }
        }
        public string CONF_VER
        {
            set { _CONF_VER = value; }
            get { return _CONF_VER; }
        }
        public string CONF_DESC
        {
            set { _CONF_DESC = value; }
            get { return _CONF_DESC; }
        }
        public int PWD
        {
            set { _PWD = value; }
            get { return _PWD; }
        }
        public int IS_VALID
        {
            set { _IS_VALID = value; }
            get { return _IS_VALID; }
        }
        public string PG_CODE
        {
            set { _PG_CODE = value; }
            get { return _PG_CODE; }
        }
        /// <summary>
        /// Starts as an empty list so new instances can add children without a null check. The
        /// setter can still replace it, including with null.
        /// </summary>
        private List<PRODUCT_CONF_DETAIL> _PRODUCT_CONF_DETAIL = new List<PRODUCT_CONF_DETAIL>();
        public List<PRODUCT_CONF_DETAIL> PRODUCT_CONF_DETAIL
        {
            set { _PRODUCT_CONF_DETAIL = value; }
            get { return _PRODUCT_CONF_DETAIL; }
        }
        private List<PROJECT_CONF> _PROJECT_CONF = new List<PROJECT_CONF>();
        public List<PROJECT_CONF> PROJECT_CONF
        {
            set { _PROJECT_CONF = value; }
            get { return _PROJECT_CONF; }
        }
        #endregion Model

    }
    /// <summary>
    /// Child row of a PRODUCT_CONF. PRODUCT_CONF_ID and the PRODUCT_CONF reference both name the
    /// parent, and nothing here keeps the two consistent.
    /// </summary>
    public class PRODUCT_CONF_DETAIL
    {
        #region Model
        private int _ID;
        private int _PRODUCT_CONF_ID;
        private string _UNIT_DM;
        private string _UNIT_NM;
        private decimal _BEGIN_ADDR;
        private decimal _END_ADDR;
        private string _SHOW_TYPE;
        private int _HEX_TYPE;
        private int _IS_ADD;
        private int _HIGH_LOW;
        private string _DETAIL_DESC;
        private int _DETAIL_INDEX;
        private string _DETAIL_VAL;
        private int _IS_LOCK;
        private int _IS_INDEX;
        private PRODUCT_CONF _PRODUCT_CONF;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public int PRODUCT_CONF_ID
        {
            set { _PRODUCT_CONF_ID = value; }
            get { return _PRODUCT_CONF_ID; }
        }
        public string UNIT_DM
        {
            set { _UNIT_DM = value; }
            get { return _UNIT_DM; }
        }
        public string UNIT_NM
        {
            set { _UNIT_NM = value; }
            get { return _UNIT_NM; }
        }
        public decimal BEGIN_ADDR
        {
            set { _BEGIN_ADDR = value; }
            get { return _BEGIN_ADDR; }
        }
        public decimal END_ADDR
        {
            set { _END_ADDR = value; }
            get { return _END_ADDR; }
        }
        public string SHOW_TYPE
        {
            set { _SHOW_TYPE = value; }
            get { return _SHOW_TYPE; }
        }
        public int HEX_TYPE
        {
            set { _HEX_TYPE = value; }
            get { return _HEX_TYPE; }
        }
        public int IS_ADD
        {
            set { _IS_ADD = value; }
            get { return _IS_ADD; }
        }
        public int HIGH_LOW
        {
            set { _HIGH_LOW = value; }
            get { return _HIGH_LOW; }
        }
        public string DETAIL_DESC
        {
            set { _DETAIL_DESC = value; }
            get { return _DETAIL_DESC; }
        }
        public int DETAIL_INDEX
        {
            set { _DETAIL_INDEX = value; }
            get { return _DETAIL_INDEX; }
        }
        public string DETAIL_VAL
        {
            set { _DETAIL_VAL = value; }
            get { return _DETAIL_VAL; }
        }
        public int IS_LOCK
        {
            set { _IS_LOCK = value; }
            get { return _IS_LOCK; }
        }
        public int IS_INDEX
        {
            set { _IS_INDEX = value; }
            get { return _IS_INDEX; }
        }
        public PRODUCT_CONF PRODUCT_CONF
        {
            set { _PRODUCT_CONF = value; }
            get { return _PRODUCT_CONF; }
        }
        #endregion Model

    }
    /// <summary>
    /// Child of a PRODUCT_CONF that has its own detail list, created empty.
    /// </summary>
    public class PROJECT_CONF
    {
        #region Model
        private int _ID;
        private int _PRODUCT_CONF_ID;
        private string _PROJECT_DM;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public int PRODUCT_CONF_ID
        {
            set { _PRODUCT_CONF_ID = value; }
            get { return _PRODUCT_CONF_ID; }
        }
        public string PROJECT_DM
        {
            set { _PROJECT_DM = value; }
            get { return _PROJECT_DM; }
        }
        private List<PROJECT_CONF_DETAIL> _PROJECT_CONF_DETAIL = new List<PROJECT_CONF_DETAIL>();
        public List<PROJECT_CONF_DETAIL> PROJECT_CONF_DETAIL
        {
            set { _PROJECT_CONF_DETAIL = value; }
            get { return _PROJECT_CONF_DETAIL; }
        }
        private PRODUCT_CONF _PRODUCT_CONF;
        public PRODUCT_CONF PRODUCT_CONF
        {
            set { _PRODUCT_CONF = value; }
            get { return _PRODUCT_CONF; }
        }
        #endregion Model

    }
    /// <summary>
    /// Leaf record under a PROJECT_CONF, linked by both id and reference.
    /// </summary>
    public class PROJECT_CONF_DETAIL
    {
        #region Model
        private int _ID;
        private int _PROJECT_CONF_ID;
        private string _UNIT_DM;
        private string _DETAIL_VAL;
        private PROJECT_CONF _PROJECT_CONF;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public int PROJECT_CONF_ID
        {
            set { _PROJECT_CONF_ID = value; }
            get { return _PROJECT_CONF_ID; }
        }
        public string UNIT_DM
        {
            set { _UNIT_DM = value; }
            get { return _UNIT_DM; }
        }
        public string DETAIL_VAL
        {
            set { _DETAIL_VAL = value; }
            get { return _DETAIL_VAL; }
        }
        public PROJECT_CONF PROJECT_CONF
        {
            set { _PROJECT_CONF = value; }
            get { return _PROJECT_CONF; }
        }
        #endregion Model
    }
    /// <summary>
    /// Property bag with no behaviour; the two byte arrays carry file contents alongside their
    /// names.
    /// </summary>
    public class ModuleInfo
    {
        public string MODULE_NO { get; set; }
        public string FUN_ASSEMBLY { get; set; }
        public string FUN_CLASS_NAME { get; set; }
        public int SYS_APP_ID { get; set; }
        public string APP_FILE_NAME { get; set; }
        public string LORLETIA_FILE_NAME { get; set; }
        public string ERR_MSG { get; set; }
        public byte[] APP_DATA { get; set; }
        public byte[] LORLETIA_DATA { get; set; }


    }
}
