// 替身（stand-in）：System.Data.OleDb 与 Access/Jet 提供程序在这台机器上没有。
// 这里只写网站调用到的成员，转交 SQLite（Debian 的 Mono.Data.Sqlite）执行：
// 打开连接串 "Data Source=" 后面的文件，Jet 的 "select top N ..." 改成 "... limit N"，[方括号] 名字 SQLite 本身就认。
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection lian_jie;
        public string ConnectionString { get; set; }
        public ConnectionState State { get { return lian_jie == null ? ConnectionState.Closed : lian_jie.State; } }

        public void Open()
        {
            lian_jie = new SqliteConnection("Data Source=" + Regex.Match(ConnectionString, "Data Source=([^;]*)").Groups[1].Value);
            lian_jie.Open();
        }

        public void Close() { if (lian_jie != null) { lian_jie.Close(); } }
        public void Dispose() { Close(); }
        //SQLite 不做提供程序对象池，没有要释放的
        public static void ReleaseObjectPool() { }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }

        //Jet SQL 改写成 SQLite SQL
        SqliteCommand SqliteMingLing()
        {
            string sql = Regex.Replace(CommandText, @"^\s*select\s+top\s+(\d+)\s+(.*)$", "select $2 limit $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return new SqliteCommand(sql, Connection.lian_jie);
        }

        public int ExecuteNonQuery() { using (SqliteCommand c = SqliteMingLing()) { return c.ExecuteNonQuery(); } }
        public OleDbDataReader ExecuteReader() { return new OleDbDataReader { du_qu = SqliteMingLing().ExecuteReader() }; }

        //Jet 的整数是 Int32，SQLite 给的是 Int64
        public object ExecuteScalar()
        {
            using (SqliteCommand c = SqliteMingLing())
            {
                object zhi = c.ExecuteScalar();
                return zhi is long ? (object)Convert.ToInt32(zhi) : zhi;
            }
        }

        public void Dispose() { }
    }

    public class OleDbDataReader : IDisposable
    {
        internal SqliteDataReader du_qu;
        public bool Read() { return du_qu.Read(); }
        public object this[string lie] { get { return du_qu[lie]; } }
        public void Close() { du_qu.Close(); }
        public void Dispose() { du_qu.Dispose(); }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet ds)
        {
            DataTable dt = new DataTable();
            ds.Tables.Add(dt);
            return Fill(dt);
        }

        public int Fill(DataTable dt)
        {
            OleDbDataReader dr = SelectCommand.ExecuteReader();
            dt.Load(dr.du_qu);
            dr.Close();
            return dt.Rows.Count;
        }
    }
}
