using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using DataOBJ;
using Xunit;

// Data.mdb through the Jet stand-in (stubs/OleDb): the service's and the forms' statements as the code writes them.
public class DatabaseTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "oledb-tests", Guid.NewGuid().ToString("N"));

    public DatabaseTests()
    {
        Directory.CreateDirectory(dir);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.sql"), Path.Combine(dir, "Data.sql"));
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    private OleDbConnection Open()
    {
        OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + dir + @"\Data.mdb;Jet OLEDB:Database Password=");
        conn.Open();
        return conn;
    }

    // as the forms do: adapter over an open connection, "?" values by AddWithValue, Fill(DataSet, name)
    private DataTable Fill(string sql, params object[] values)
    {
        OleDbConnection conn = Open();
        OleDbDataAdapter adapter = new OleDbDataAdapter(sql, conn);
        foreach (object v in values)
            adapter.SelectCommand.Parameters.AddWithValue("@v", v);
        DataSet set = new DataSet();
        adapter.Fill(set, "T");
        conn.Close();
        return set.Tables["T"];
    }

    [Fact]
    public void ReadingsAndEventsFromUPSDataTypeShowInTheLogForms()
    {
        AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        UPSDataType ups0 = new UPSDataType(0), ups1 = new UPSDataType(1);
        ups0.ReceiveToData("(218.5 188.0 219.9 023 49.9 2.23 25.0 00000000\r", "Q1");
        //a part of a reply leaves the reading as it was; a short information reply is read word by word
        ups0.ReceiveToData("(218.5 188.0 219.9 023\r", "Q1");
        ups0.ReceiveToInformation("#ACME UPS 1.0\r", "Q1");
        Assert.Equal("ACME UPS 1.0", ups0.CompanyName + " " + ups0.UPSModel + " " + ups0.UPSVersion);
        ups0.AddToBank();
        ups1.AddToBank();
        ups0.AddEventToBank("Machine1", 10);
        ups0.AddEventToBank("Machine2", 9);
        ups0.AddEventToBank("Machine1", 1);
        DateTime at = Convert.ToDateTime(Fill("select [date] from Machine0").Rows[0][0]);

        string machinenum = "Machine0", SelectDate = at.ToString("yyyy/MM/dd");
        DataTable log = Fill(@"select Format(date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [InputVoltage] as [Input Voltage] , [OutputVoltage] as [Output Voltage], [Load] , [Frequency] , [BatteryCapacious] as [Battery Capacious], [Temperature] from " + machinenum + " where Format(date, 'yyyy/mm/dd') ='" + SelectDate + "' Order by  [date]");
        Assert.Equal(at.ToString("yyyy/MM/dd HH:mm:ss") + " 218.5 219.9 23 49.9 100 25", string.Join(" ", log.Rows[0].ItemArray));
        Assert.Equal("Battery Capacious", log.Columns[5].ColumnName);

        string tableName = "Machine1", date = SelectDate, timeStart = string.Format("{0:D2}", at.Hour) + ":00", timeEnd = string.Format("{0:D2}", at.Hour) + ":59";
        DataTable osc = Fill("select Format(date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [InputVoltage] as [Input Voltage] , [OutputVoltage] as [Output Voltage], [Frequency] , [BatteryCapacious] as [Battery Capacious] from " + tableName + " where Format(date, 'yyyy/mm/dd HH:mm') between '" + date + " " + timeStart + "' and '" + date + " " + timeEnd + "' Order by  [date]");
        Assert.Equal(at, Convert.ToDateTime(osc.Rows[0][0]));
        Assert.Equal(0.0, Convert.ToDouble(osc.Rows[0][1]));

        string month = at.ToString("yyyy/MM");
        DataTable all = Fill("select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? Order by  [date]", month);
        Assert.Equal(3, all.Rows.Count);
        Assert.Equal(10, Convert.ToInt16(all.Rows[0][2]));
        DataTable one = Fill("select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? and MachineName = ? Order by  [date]", month, "Machine1");
        Assert.Equal(new[] { "Machine1", "Machine1" }, new[] { one.Rows[0][1], one.Rows[1][1] });
        string Select = "select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? ";
        Select += "and (";
        Select += "or EventIndex=9 ";
        Select += ")";
        Select += " Order by  [date]";
        Select = Select.Replace("(or", "(");
        Assert.Equal("Machine2", Fill(Select, month).Rows[0][1]);
        DataTable none = Fill("select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? Order by  [date]", "1999/01");
        Assert.Equal(0, none.Rows.Count);
        Assert.Equal(3, none.Columns.Count);
    }

    [Fact]
    public void ScheduleFormChangesAreReadByTheServiceAndDBClearPurgesOldRows()
    {
        Assert.Equal(9, Fill("select * from Schedule").Columns.Count);
        OleDbConnection objConn = Open();
        OleDbCommand objcmd = new OleDbCommand("Select * from Schedule where [Time]=?", objConn);
        objcmd.Parameters.AddWithValue("@Time", "13:30");
        Assert.False(objcmd.ExecuteReader().HasRows);
        string strCmd = "Insert Into Schedule ([Machine],[Repeat],[Event],[Date],[Week],[Time],[Note],[EventCode])";
        strCmd = strCmd + " Values (?,?,?,?,?,?,?,?)";
        Fill(strCmd, "UPS1", "NO", "Shutdown UPS in 5 minutes.", "2030/01/02", "Wednesday", "13:30", "", "S05");
        Fill(strCmd, "UPS2", "Everyday", "Test", "2030/01/02", "Wednesday", "14:00", "", "T");
        // the duplicate check's reader stays open mid-rows while other connections write
        objcmd = new OleDbCommand("Select * from Schedule where [Time]=?", objConn);
        objcmd.Parameters.AddWithValue("@Time", "13:30");
        OleDbDataReader objdr = objcmd.ExecuteReader();
        Assert.True(objdr.HasRows);
        strCmd = "Update Schedule SET [Machine]=?,[Repeat]=?,[Event]=?,[Date]=?";
        strCmd = strCmd + ",[Week]=?,[Time]=?,[Note]=?,[EventCode]=?";
        strCmd = strCmd + " Where Number=?";
        Fill(strCmd, "UPS1", "Weekly", "Shutdown UPS in 5 minutes.", "2030/01/07", "Monday", "15:45", "", "S05", 1);
        Fill("Delete From Schedule Where Number=?", 2);

        // MainThread.ReadSchedule
        string[,] ScheduleArray = new string[20, 8];
        OleDbConnection OleDbcnn = Open();
        OleDbDataReader OleDbdr = new OleDbCommand("select * from Schedule", OleDbcnn).ExecuteReader();
        int Count = 0;
        while (OleDbdr.Read())
        {
            for (int k = 0; k < 7; k++)
                ScheduleArray[Count, k] = OleDbdr[k].ToString();
            ScheduleArray[Count, 7] = OleDbdr[8].ToString();
            Count++;
        }
        OleDbcnn.Dispose();
        OleDbcnn.Close();
        Assert.Equal(1, Count);
        Assert.Equal("1 UPS1 Weekly Shutdown UPS in 5 minutes. 2030/01/07 Monday 15:45 S05",
            string.Join(" ", ScheduleArray[0, 0], ScheduleArray[0, 1], ScheduleArray[0, 2], ScheduleArray[0, 3], ScheduleArray[0, 4], ScheduleArray[0, 5], ScheduleArray[0, 6], ScheduleArray[0, 7]));

        // MainThread.DBClear on a table made from [base] as DataCenter.InitDataBase makes it
        OleDbConnection conn = Open();
        new OleDbCommand("SELECT * Into [Machine0] From [base]", conn).ExecuteNonQuery();
        OleDbCommand add = new OleDbCommand("Insert Into [Machine0] ([date],[InputVoltage]) Values(@date,@INV)", conn);
        add.Parameters.Add(new OleDbParameter("@date", OleDbType.DBTimeStamp));
        add.Parameters.Add(new OleDbParameter("@INV", OleDbType.Single));
        add.Parameters["@date"].Value = DateTime.Now.AddDays(-31).ToString("yyyy/MM/dd HH:mm:ss");
        add.Parameters["@INV"].Value = 1f;
        add.ExecuteNonQuery();
        add.Parameters["@date"].Value = DateTime.Now.AddDays(-29).ToString("yyyy/MM/dd HH:mm:ss");
        add.Parameters["@INV"].Value = 2f;
        add.ExecuteNonQuery();
        DateTime ExpireDT = DateTime.Now.AddDays(-30);
        string AccessQuery = "Delete From Machine0 Where Format(date, 'yyyy/MM/dd')<'" + ExpireDT.ToString("yyyy/MM/dd") + "'";
        Assert.Equal(1, new OleDbCommand(AccessQuery, conn).ExecuteNonQuery());
        conn.Close();
        DataTable left = Fill("select * from Machine0");
        Assert.Equal("date InputVoltage OutputVoltage Load Frequency BatteryCapacious Temperature", string.Join(" ", new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(i => left.Columns[i].ColumnName)));
        Assert.Equal(2.0, Convert.ToDouble(left.Rows[0][1]));
    }

    [Fact]
    public void JetFormatAndPositionalBinding()
    {
        // Access Format: mm after hh is minutes, hh is 00-23; @names bind by position whatever their order
        OleDbConnection conn = Open();
        OleDbCommand cmd = new OleDbCommand("Insert Into [AllEvent] ([Date],[MachineName],[EventIndex]) Values(@date,@MachN,@EventI)", conn);
        cmd.Parameters.Add(new OleDbParameter("@EventI", OleDbType.DBTimeStamp)).Value = "2024/03/05 17:42:09";
        cmd.Parameters.Add(new OleDbParameter("@date", OleDbType.VarChar)).Value = "Machine3";
        cmd.Parameters.Add(new OleDbParameter("@MachN", OleDbType.Single)).Value = 7;
        cmd.ExecuteNonQuery();
        conn.Close();
        DataTable t = Fill("select Format(Date, 'yyyy/mm/dd hh:mm:ss'), Format(date, 'yyyy/mm/dd HH:mm'), Format(date, 'yyyy/mm'), [MachineName], [EventIndex] from AllEvent");
        Assert.Equal(new DateTime(2024, 3, 5, 17, 42, 9).ToString("yyyy/MM/dd HH:mm:ss yyyy/MM/dd HH:mm yyyy/MM") + " Machine3 7", string.Join(" ", t.Rows[0].ItemArray));
    }
}
