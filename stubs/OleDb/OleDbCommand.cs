// Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb) over SQLite (Mono.Data.Sqlite):
// commands, parameters bound by position as Jet binds them, and the data reader.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        private string text;
        private OleDbConnection conn;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            text = cmdText;
            conn = connection;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            // SELECT * INTO [t] FROM [s]: t 取 s 的結構和數據
            Match into = Regex.Match(text, @"^\s*SELECT\s+\*\s+INTO\s+\[?(\w+)\]?\s+FROM\s+\[?(\w+)\]?\s*$", RegexOptions.IgnoreCase);
            if (into.Success)
            {
                string create;
                using (SqliteCommand cmd = new SqliteCommand("SELECT sql FROM sqlite_master WHERE type='table' AND name=@s", conn.Sqlite))
                {
                    cmd.Parameters.AddWithValue("@s", into.Groups[2].Value);
                    create = cmd.ExecuteScalar() as string;
                }
                if (create == null)
                    throw new InvalidOperationException("Cannot find the input table '" + into.Groups[2].Value + "'.");
                create = Regex.Replace(create, @"^CREATE\s+TABLE\s+(\[[^\]]*\]|""[^""]*""|\S+)", "CREATE TABLE [" + into.Groups[1].Value + "]", RegexOptions.IgnoreCase);
                using (SqliteCommand cmd = new SqliteCommand(create + "; INSERT INTO [" + into.Groups[1].Value + "] SELECT * FROM [" + into.Groups[2].Value + "]", conn.Sqlite))
                    return cmd.ExecuteNonQuery();
            }
            using (SqliteCommand cmd = Build())
                return cmd.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Build().ExecuteReader());
        }

        public void Dispose()
        {
        }

        // Jet 按位置綁參數: 每個 ? 或 @name 依次取下一個參數, 名字不管
        internal SqliteCommand Build()
        {
            SqliteCommand cmd = new SqliteCommand(conn.Sqlite);
            int n = 0;
            cmd.CommandText = Regex.Replace(text, @"'[^']*'|\[[^\]]*\]|\?|@\w+", m =>
            {
                if (m.Value[0] == '\'' || m.Value[0] == '[' || n >= Parameters.Count)
                    return m.Value;
                cmd.Parameters.AddWithValue("@p" + n, Parameters[n].Value ?? DBNull.Value);
                return "@p" + n++;
            });
            return cmd;
        }
    }

    public class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection
    {
        private List<OleDbParameter> list = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter value)
        {
            list.Add(value);
            return value;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, OleDbType.VarChar) { Value = value });
        }

        public OleDbParameter this[string parameterName]
        {
            get { return list.Find(p => p.ParameterName == parameterName); }
        }

        internal OleDbParameter this[int index]
        {
            get { return list[index]; }
        }

        internal int Count
        {
            get { return list.Count; }
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader r)
        {
            reader = r;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public object this[int index]
        {
            get { return reader[index]; }
        }

        public bool Read()
        {
            return reader.Read();
        }
    }
}
