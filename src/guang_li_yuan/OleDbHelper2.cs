/*
 * Runs SQL against the Access file App_Data/guang_li_yuan.asp through the Jet 4.0 OLE DB provider.
 * Open and Close bracket every call, and the non-reader methods do both themselves. GetDataReader
 * returns with the connection still open, so the caller must close the reader and then call Close
 * before the next query. Exceptions from each call come back as new Exception objects carrying the
 * same message, with the original as inner exception.
 */
using System;

namespace guang_li_yuan
{
    /// <summary>
    /// Static helper over one Access database; every member is static, and each request thread
    /// has its own connection and command ([ThreadStatic]).
    /// </summary>
    public class OleDbHelper2
    {
        /// <summary>
        /// The static initializer maps ~/App_Data through the current request, so the first touch
        /// of this class must happen inside a request. The path then stays fixed for the life of
        /// the type.
        /// </summary>
        static string strConn = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath("~/App_Data/guang_li_yuan.asp");
        [ThreadStatic] static System.Data.OleDb.OleDbConnection Conn;
        [ThreadStatic] static System.Data.OleDb.OleDbCommand Cmd;
        /// <summary>
        /// Da, Dr, Ds and Dt hold only the latest adapter, reader and results on this thread; each
        /// call overwrites them.
        /// </summary>
        [ThreadStatic] static System.Data.OleDb.OleDbDataAdapter Da;
        [ThreadStatic] static System.Data.OleDb.OleDbDataReader Dr;
        [ThreadStatic] static System.Data.DataSet Ds;
        [ThreadStatic] static System.Data.DataTable Dt;
        public OleDbHelper2()
        {        
        }
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void Open()
        {
            // A new connection and command replace this thread's ones on every call, so a reader
            // still open from an earlier call loses its handle here and Close then only closes the
            // newest connection.
            Conn = new System.Data.OleDb.OleDbConnection();
            Cmd = new System.Data.OleDb.OleDbCommand();
            // Always true for the connection created just above.
            if (Conn.State.Equals(System.Data.ConnectionState.Closed))
            {
                Conn.ConnectionString = strConn;
                Conn.Open();
            }
            Cmd.Connection = Conn;
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public static void Close()
        {
            // Checks only for the Open state. A connection in any other state is neither closed
            // nor disposed, and the command is disposed only inside this branch.
            if (Conn.State.Equals(System.Data.ConnectionState.Open))
            {
                Conn.Close();
                Conn.Dispose();
                Cmd.Dispose();
                System.Data.OleDb.OleDbConnection.ReleaseObjectPool();
            }
        }
        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static int ExecuteCmd(string sql)
        {
            try
            {
                Open();
                Cmd.CommandText = sql;
                // The row count from ExecuteNonQuery is returned after the finally block has
                // closed the connection.
                return Cmd.ExecuteNonQuery();
            }
            catch (Exception ee)
            {
                throw new Exception(ee.Message, ee);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 返回数据阅读器(DataReader)
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static System.Data.OleDb.OleDbDataReader GetDataReader(string sql)
        {
            try
            {
                Open();
                Cmd.CommandText = sql;
                // On success the connection stays open for the returned reader; only the catch
                // path calls Close.
                Dr = Cmd.ExecuteReader();
                return Dr;
            }
            catch (Exception ee)
            {
                Close();
                throw new Exception(ee.Message, ee);
            }
        }
        /// <summary>
        /// 返回数据集(DataSet)
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static System.Data.DataSet GetDataSet(string sql)
        {
            try
            {
                Open();
                Cmd.CommandText = sql;
                Da = new System.Data.OleDb.OleDbDataAdapter();
                Da.SelectCommand = Cmd;
                Ds = new System.Data.DataSet();
                // The DataSet keeps the filled rows itself, so it remains usable after the finally
                // block closes the connection.
                Da.Fill(Ds);
                return Ds;
            }
            catch (Exception ee)
            {
                throw new Exception(ee.Message, ee);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 返回数据表(DataTable)
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static System.Data.DataTable GetDataTable(string sql)
        {
            try
            {
                Open();
                Cmd.CommandText = sql;
                Da = new System.Data.OleDb.OleDbDataAdapter();
                Da.SelectCommand = Cmd;
                Dt = new System.Data.DataTable();
                // Same steps as GetDataSet, but the rows land in a single DataTable.
                Da.Fill(Dt);
                return Dt;
            }
            catch (Exception ee)
            {
                throw new Exception(ee.Message, ee);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 执行SQL并返回首行首列
        /// </summary>
        /// <param name="sql">SQL语句</param>
        public static int ExecuteScalar(string sql)
        {
            try
            {
                Open();
                Cmd.CommandText = sql;
                // Unboxing to int fails when there is no row, which gives null, or when the column
                // holds another type such as a decimal or double.
                return (int)Cmd.ExecuteScalar();
            }
            catch (Exception ee)
            {
                throw new Exception(ee.Message, ee);
            }
            finally
            {
                Close();
            }
        }
    }
}
