/*
 * Runs SQL against one Jet database file under App_Data, opening a new connection and command on
 * the calling thread for each call. ExecuteCmd and GetDataSet close the connection themselves in
 * finally. GetDataReader returns with the connection still open, so the caller must close the
 * reader and then call Close.
 */
using System;

namespace xin_wen
{
    /// <summary>
    /// Static helper for this section's database; each request thread has its own connection and command.
    /// </summary>
    public class OleDbHelper
    {
        /// <summary>
        /// Built once, when the type is first used, through HttpContext.Current, so that first use
        /// has to happen during a web request.
        /// </summary>
        static string strConn = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath("~/App_Data/xin_wen.asp");
        [ThreadStatic] static System.Data.OleDb.OleDbConnection Conn;
        [ThreadStatic] static System.Data.OleDb.OleDbCommand Cmd;
        [ThreadStatic] static System.Data.OleDb.OleDbDataAdapter Da;
        [ThreadStatic] static System.Data.OleDb.OleDbDataReader Dr;
        [ThreadStatic] static System.Data.DataSet Ds;
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void Open()
        {
            Conn = new System.Data.OleDb.OleDbConnection();
            Cmd = new System.Data.OleDb.OleDbCommand();
            // Conn was just created, so it is still Closed and this branch runs on every Open.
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
            // Needs Open to have run on this thread first, since Conn is null until then.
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
                return Cmd.ExecuteNonQuery();
            }
            catch (Exception ee)
            {
                // Rethrows with the same message and keeps the original exception as the inner
                // one.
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
                // The reader and connection stay open; the home page closes the reader before
                // calling Close.
                Dr = Cmd.ExecuteReader();
                return Dr;
            }
            catch (Exception ee)
            {
                // No reader reaches the caller on failure, so the connection is closed here.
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
                // Fill copies the rows into Ds, so the data set stays usable after finally closes
                // the connection.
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
    }
}
