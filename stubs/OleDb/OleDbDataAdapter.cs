// Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb) over SQLite (Mono.Data.Sqlite):
// the data adapter, and Access's Format(date, pattern) as an SQLite function.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public OleDbCommand SelectCommand { get; private set; }

        // 和 Jet 一樣: INSERT/UPDATE/DELETE 也執行, 沒有行時表仍有列
        public int Fill(DataSet dataSet, string srcTable)
        {
            using (SqliteCommand cmd = SelectCommand.Build())
            using (SqliteDataAdapter da = new SqliteDataAdapter(cmd))
                return da.Fill(dataSet, srcTable);
        }

        public void Dispose()
        {
        }
    }

    // Access 的 Format(date, 'yyyy/mm/dd hh:mm:ss'): hh 之後的 mm 是分鐘, hh 為 00-23, / 和 : 用區域的分隔符
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class JetFormat : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            string s = Convert.ToString(args[0]);
            if (!DateTime.TryParseExact(s, "yyyy/MM/dd HH:mm:ss", null, DateTimeStyles.None, out d) && !DateTime.TryParse(s, out d))
                return args[0];
            bool hour = false;
            string f = Regex.Replace(Convert.ToString(args[1]).ToLowerInvariant(), "([ymdhns])\\1*", m =>
            {
                string t = m.Value;
                if (t[0] == 'n' || (t[0] == 'm' && hour))
                    t = t.Replace('n', 'm');
                else if (t[0] == 'm' || t[0] == 'h')
                    t = t.ToUpperInvariant();
                hour = t[0] == 'H';
                return t;
            });
            return d.ToString(f);
        }
    }
}
