/*
 * Gives static access to App_Data/liu_yan.asp through the Jet OLE DB provider, each call opening
 * its own connection on the calling thread. ExecuteCmd, GetDataSet, GetDataTable and ExecuteScalar
 * close that connection in a finally block before returning. GetDataReader leaves it open and
 * closes it only when the query fails, so the reader it returns depends on the caller calling
 * Close after finishing with it.
 */
using System;

namespace liu_yan
{
    /// <summary>
    /// Static helper for this database; each request thread has its own connection and command,
    /// so calls on one thread must not overlap.
    /// </summary>
    public class OleDbHelper6
    {
        /// <summary>
        /// Resolved through HttpContext.Current when the class is initialized. If that first access
        /// happens outside a request, the initializer fails and the class stays unusable.
        /// </summary>
        static string strConn = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath("~/App_Data/liu_yan.asp");
        /// <summary>
        /// [ThreadStatic] gives every thread its own copy of each field, all null until Open runs
        /// on that thread.
        /// </summary>
        [ThreadStatic] static System.Data.OleDb.OleDbConnection Conn;
        [ThreadStatic] static System.Data.OleDb.OleDbCommand Cmd;
        [ThreadStatic] static System.Data.OleDb.OleDbDataAdapter Da;
        [ThreadStatic] static System.Data.OleDb.OleDbDataReader Dr;
        [ThreadStatic] static System.Data.DataSet Ds;
        [ThreadStatic] static System.Data.DataTable Dt;
        public OleDbHelper6()
        {        
        }
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void Open()
        {
            // Each call replaces this thread's connection, so an earlier reader's connection is no
            // longer reachable through Close.
            Conn = new System.Data.OleDb.OleDbConnection();
            Cmd = new System.Data.OleDb.OleDbCommand();
            // A fresh OleDbConnection starts in the Closed state, so the connection string is set
            // and the connection opened each time.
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
            // Conn must already have been set by Open on this thread. In the Open state, this
            // closes and disposes both objects and releases the OLE DB object pool.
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
                // The number of affected rows is returned, and Close in the finally block still
                // runs afterwards.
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
                // The connection is left open so the reader can still be used after this method
                // returns.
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
                // The adapter fills from the open command, and the results remain after the
                // finally block closes the connection.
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
                // Only an int first value passes this cast. Null from an empty result, or any
                // other numeric type, fails and is rethrown wrapped.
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
