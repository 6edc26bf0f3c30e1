/*
 * Static data access for App_Data/tai_er_jian_ding.asp over Jet 4.0 OLE DB, with connection,
 * command and result objects kept per thread. Each method starts with Open, which creates and
 * opens a new connection, then sets the SQL on the command. It either closes again in a finally
 * block or, for GetDataReader, hands back a live reader that the caller closes before calling
 * Close. Errors are rethrown as Exception with the original kept as inner exception.
 */
using System;

namespace tai_er_jian_ding
{
    public class OleDbHelper5
    {
        /// <summary>
        /// Evaluated on first use of the class and needs a current HttpContext for MapPath; after
        /// that, every call uses the same file.
        /// </summary>
        static string strConn = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + System.Web.HttpContext.Current.Server.MapPath("~/App_Data/tai_er_jian_ding.asp");
        /// <summary>
        /// These fields are per thread and are null on any thread that has not called Open yet.
        /// </summary>
        [ThreadStatic] static System.Data.OleDb.OleDbConnection Conn;
        [ThreadStatic] static System.Data.OleDb.OleDbCommand Cmd;
        [ThreadStatic] static System.Data.OleDb.OleDbDataAdapter Da;
        [ThreadStatic] static System.Data.OleDb.OleDbDataReader Dr;
        [ThreadStatic] static System.Data.DataSet Ds;
        [ThreadStatic] static System.Data.DataTable Dt;
        public OleDbHelper5()
        {        
        }
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void Open()
        {
            // New objects on every call overwrite this thread's ones; only the newest connection can
            // be closed later.
            Conn = new System.Data.OleDb.OleDbConnection();
            Cmd = new System.Data.OleDb.OleDbCommand();
            // The new connection is Closed, so this check always passes.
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
            // Closing, disposing both objects and ReleaseObjectPool all happen only while the
            // connection is Open.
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
                // The row count from ExecuteNonQuery is returned once the finally block has closed
                // the connection.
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
                // There is no finally, because closing here would end the reader; closing is left
                // to the caller except on failure.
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
                // Fill reads every row into the new DataTable, which keeps them after the
                // connection closes.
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
                // Throws, wrapped, if the first column of the first row is missing or is not an
                // int.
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
