// Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb) over SQLite (Mono.Data.Sqlite):
// Data.mdb is an SQLite file, made from Data.sql beside it when it doesn't exist yet.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Sqlite;
        private string path;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(JetFormat));
        }

        // Provider 和 Jet OLEDB:Database Password 不用, Data Source 是 Windows 路徑
        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    path = part.Substring(eq + 1).Trim();
            }
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            path = Path.GetFullPath(path.Replace("|DataDirectory|", dir).Replace('\\', '/'));
        }

        public void Open()
        {
            if (!File.Exists(path))
                Create();
            // 服務寫、界面讀: 兩個進程同用一個文件 (WAL, 忙時等待)
            Sqlite = new SqliteConnection("Data Source=" + path + ";Journal Mode=WAL");
            Sqlite.Open();
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA busy_timeout=10000", Sqlite))
                cmd.ExecuteNonQuery();
        }

        // 如安裝時放好的 Data.mdb: 用同目錄的 Data.sql 建庫
        private void Create()
        {
            string script = File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "Data.sql"));
            string tmp = path + "." + Guid.NewGuid().ToString("N");
            using (SqliteConnection c = new SqliteConnection("Data Source=" + tmp + ";Journal Mode=WAL"))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(script, c))
                    cmd.ExecuteNonQuery();
            }
            try
            {
                File.Move(tmp, path);
            }
            catch (IOException)
            {
                File.Delete(tmp);
            }
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable dt = new DataTable("Tables");
            using (SqliteCommand cmd = new SqliteCommand("SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%'", Sqlite))
            using (SqliteDataReader r = cmd.ExecuteReader())
                dt.Load(r);
            return dt;
        }
    }

    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public enum OleDbType
    {
        Single = 4,
        DBTimeStamp = 135,
        VarChar = 200
    }
}
