/*
 * Wraps the Jet OLE DB database at App_Data/ge_ren_jian_ding.asp in static calls that each open a
 * fresh connection, run one SQL string and close again. GetDataReader is the exception: it leaves
 * the connection open for the returned reader. The caller closes that reader and then calls Close,
 * as the home page builder does. Errors raised inside each call are rethrown as a plain Exception
 * with the same message and the original as inner exception.
 */
using System;

namespace ge_ren_jian_ding
{
    /// <summary>
    /// Static helper for this section's database; each request thread has its own connection and command.
    /// </summary>
    public class OleDbHelper4
    {
        /// <summary>
        /// Built once, when the type is first used. MapPath reads HttpContext.Current, so that
        /// first use has to happen during a web request or the type cannot initialize.
        /// </summary>
        static string strConn = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath("~/App_Data/ge_ren_jian_ding.asp");
        /// <summary>
        /// Thread-static fields start null on every thread, so calling Close before any Open on
        /// that thread throws. Da, Dr, Ds and Dt keep only the last objects created.
        /// </summary>
        [ThreadStatic] static System.Data.OleDb.OleDbConnection Conn;
        [ThreadStatic] static System.Data.OleDb.OleDbCommand Cmd;
        [ThreadStatic] static System.Data.OleDb.OleDbDataAdapter Da;
        [ThreadStatic] static System.Data.OleDb.OleDbDataReader Dr;
        [ThreadStatic] static System.Data.DataSet Ds;
        [ThreadStatic] static System.Data.DataTable Dt;
        public OleDbHelper4()
        {        
        }
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void Open()
        {
            // Replacing this thread's objects on every call orphans any connection an earlier reader
            // still uses.
            Conn = new System.Data.OleDb.OleDbConnection();
            Cmd = new System.Data.OleDb.OleDbCommand();
            // A newly created connection is Closed, so this branch runs on every call.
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
            // When the connection is not Open, neither it nor the command is disposed. Otherwise
            // ReleaseObjectPool also drops pooled OLE DB resources.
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
                // Returns the affected-row count; the finally block closes the connection whether
                // this succeeds or throws.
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
                // There is no finally here, because the connection must stay open while the caller
                // reads. It is closed only on failure.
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
                // Fill works on the already open connection, and the filled DataSet holds its own
                // rows, so the Close in finally does not empty it.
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
                // The cast unboxes the first column of the first row. An empty result or a value
                // that is not an int makes it fail, and that failure is wrapped like the others.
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
