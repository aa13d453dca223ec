using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using UserInterface;
using Xunit;

// The five forms opened from the main window (Form1) under Xvfb, driven through their own handlers as a user clicks them.
[Collection("ProgramFolder")]
public class FormTests : IDisposable
{
    private readonly TcpListener service = new TcpListener(IPAddress.Loopback, 0);
    private readonly string dir = Repo.UiFolder("form-tests", "SMSTo.exe");
    private readonly List<string> messages = new List<string>();
    private readonly System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
    private Form1 main;
    private readonly BlockingCollection<string> received = new BlockingCollection<string>();
    private string typed;

    public FormTests()
    {
        service.Start();
        NetClient.Port = ((IPEndPoint)service.LocalEndpoint).Port;
        // the service's side of the UI link: every line any client sends (earlier tests' clients reconnect here too)
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    StreamReader link = new StreamReader(service.AcceptTcpClient().GetStream());
                    new Thread(() =>
                    {
                        try
                        {
                            for (string line; (line = link.ReadLine()) != null;)
                                received.Add(line);
                        }
                        catch (IOException)
                        {
                        }
                    }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }) { IsBackground = true }.Start();
        GeneralForm.LanguageInd = 11;
        // Excel's setup registers this key; the forms look for it before exporting
        Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("excel.application");
        // the user: reads and closes each message box, types <typed> (if set) over the file dialog's name and presses Save
        user.Interval = 100;
        user.Tick += delegate
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
                Button save = Controls(f).OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                if (save != null)
                {
                    if (typed != null)
                        Controls(f).OfType<ComboBox>().First(c => c.Text.EndsWith(".xls")).Text = typed;
                    save.PerformClick();
                }
            }
        };
        user.Start();
    }

    public void Dispose()
    {
        user.Stop();
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            f.Close();
        service.Stop();
        Directory.Delete(dir, true);
    }

    private static IEnumerable<Control> Controls(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
    }

    private static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    private void Exec(string sql)
    {
        OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "\\Data.mdb");
        conn.Open();
        new OleDbCommand(sql, conn).ExecuteNonQuery();
        conn.Close();
    }

    private List<string> Rows(string sql)
    {
        OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "\\Data.mdb");
        conn.Open();
        OleDbDataReader r = new OleDbCommand(sql, conn).ExecuteReader();
        List<string> rows = new List<string>();
        while (r.Read())
            rows.Add(r[0].ToString());
        conn.Close();
        return rows;
    }

    // the main window with its link to the service; its button <index> opens the form
    private T Open<T>(int index) where T : Form
    {
        main = new Form1();
        main.Show();
        Pump(() => typeof(NetClient).GetField("writer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main.net) != null);
        main.Controls.OfType<Button>().Single(b => (int)b.Tag == index).PerformClick();
        Application.DoEvents();
        return Application.OpenForms.OfType<T>().Single();
    }

    private string Sent()
    {
        string line;
        received.TryTake(out line, 10000);
        return line;
    }

    private static X Get<X>(Form form, string name)
    {
        return (X)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private static void Click(Form form, string button)
    {
        Get<Button>(form, button).PerformClick();
        Application.DoEvents();
    }

    private static string[] Column(DataGridView grid, int column)
    {
        return Enumerable.Range(0, grid.RowCount - 1).Select(i => Convert.ToString(grid[column, i].Value)).ToArray();
    }

    [Fact]
    public void DataLogShowsADaysReadingsGoesFirstAndLastAndExports()
    {
        Exec("SELECT * Into [Machine0] From [base]");
        Exec("SELECT * Into [Machine1] From [base]");
        for (int s = 0; s < 3; s++)
            Exec("Insert Into [Machine0] Values('2020/05/04 08:00:0" + s + "', 220.5, 110, 23, 50, " + (100 - s) + ", 25)");
        Exec("Insert Into [Machine1] Values('2020/05/04 09:00:00', 230, 231, 10, 60, 88, 30.5)");
        DataLogForm form = Open<DataLogForm>(0);
        DataGridView grid = Get<DataGridView>(form, "dataGridView1");
        // today has no readings: the form's own "Finish!" and only the blank row
        Assert.Equal(new[] { "Finish!" }, messages);
        Assert.Equal(1, grid.RowCount);

        // First and Last on the blank row, then a day with readings: Last is its last reading
        Click(form, "button18");
        Click(form, "button19");
        Get<DateTimePicker>(form, "dateTimePicker1").Value = new DateTime(2020, 5, 4);
        Click(form, "button20");
        Assert.Equal(new[] { "2020/05/04 08:00:00", "2020/05/04 08:00:01", "2020/05/04 08:00:02" }, Column(grid, 0));
        Assert.Equal("Input Voltage", grid.Columns[1].HeaderText);
        Click(form, "button19");
        Assert.Equal(2, grid.CurrentCell.RowIndex);
        Click(form, "button18");
        Assert.Equal(0, grid.CurrentCell.RowIndex);

        Click(form, "button16");
        string[] xls = File.ReadAllLines(Path.Combine(dir, "20200504DataLog.xls"));
        Assert.Equal("Machine:UPS-A", xls[0].TrimEnd('\t'));
        Assert.Equal("Time\tInput Voltage\tOutput Voltage\tLoad\tFrequency\tBattery Capacity\tTemperature", xls[2]);
        Assert.Equal("2020/05/04 08:00:02\t220.5\t110\t23\t50\t98\t25", xls[5]);
        Assert.Equal(6, xls.Length);
        Assert.StartsWith("Export completed!", messages.Last());

        // another type of file, then a folder that isn't there: nothing is written, no export is reported, the form stays usable
        messages.Clear();
        typed = "20200504DataLog.txt";
        Click(form, "button16");
        Assert.True(Get<Button>(form, "button16").Enabled);
        typed = Path.Combine("nosuch", "20200504DataLog.xls");
        Click(form, "button16");
        Assert.DoesNotContain("Export completed", Assert.Single(messages));
        Assert.True(Get<Button>(form, "button20").Enabled);

        Get<ComboBox>(form, "comboBox12").SelectedIndex = 1;
        Click(form, "button20");
        Assert.Equal(new[] { "2020/05/04 09:00:00" }, Column(grid, 0));
    }

    [Fact]
    public void EventLogShowsAMonthsEventsFiltersAndExports()
    {
        Exec("Insert Into [AllEvent] Values('2020/05/01 08:00:00', 'Machine1', 1)");
        Exec("Insert Into [AllEvent] Values('2020/05/02 09:00:00', 'Machine2', 6)");
        Exec("Insert Into [AllEvent] Values('2020/05/03 10:00:00', 'Machine1', 7)");
        Exec("Insert Into [AllEvent] Values('2020/04/30 10:00:00', 'Machine1', 2)");
        EventLogForm form = Open<EventLogForm>(1);
        DataGridView grid = Get<DataGridView>(form, "dataGridView2");
        Get<DateTimePicker>(form, "dateTimePicker2").Value = new DateTime(2020, 5, 15);
        Click(form, "button23");
        Assert.Equal(new[] { "UPS-A", "UPS-B", "UPS-A" }, Column(grid, 1));
        Assert.Equal(new[] { Form1.words[70], Form1.words[87], Form1.words[91] }, Column(grid, 2));

        string[] boxes = { "checkBox1", "checkBox7", "checkBox8", "checkBox9", "checkBox10", "checkBox11", "checkBox12", "checkBox13", "checkBox14", "checkBox16" };
        Click(form, "button30");
        Assert.All(boxes, b => Assert.True(Get<CheckBox>(form, b).Checked));
        Click(form, "button28");
        Assert.All(boxes, b => Assert.False(Get<CheckBox>(form, b).Checked));

        // Filter: the ticked types (6 and 7) of the chosen machine
        Get<CheckBox>(form, "checkBox16").Checked = true;
        Get<CheckBox>(form, "checkBox13").Checked = true;
        Click(form, "button29");
        Assert.Equal(new[] { "2020/05/02 09:00:00", "2020/05/03 10:00:00" }, Column(grid, 0));
        Get<ComboBox>(form, "comboBox14").SelectedIndex = 1;
        Click(form, "button29");
        Assert.Equal(new[] { Form1.words[91] }, Column(grid, 2));

        Click(form, "button27");
        string[] xls = File.ReadAllLines(Path.Combine(dir, "202005EventLog.xls"));
        Assert.Equal(new[] { "Machine:UPS-A", "Date:2020/05", "Data time\tMachine Name\tEvent", "2020/05/03 10:00:00\tUPS-A\t" + Form1.words[91] }, xls.Select(l => l.TrimEnd('\t')));

        // a folder that isn't there: the form says so and stays usable
        typed = Path.Combine("nosuch", "202005EventLog.xls");
        Click(form, "button27");
        Assert.DoesNotContain("Export completed", messages.Last());
        Assert.True(Get<Button>(form, "button27").Enabled);
    }

    [Fact]
    public void ScheduleAddsEditsAndDeletesEventsAndTellsTheService()
    {
        // no database to open: the form says so and opens empty
        File.Move(Path.Combine(dir, "Data.sql"), Path.Combine(dir, "Data.sql.bak"));
        Schedule empty = Open<Schedule>(2);
        Assert.Equal(Form1.words[120] + "!", messages.Last());
        Assert.True(empty.Visible);
        empty.Close();
        File.Move(Path.Combine(dir, "Data.sql.bak"), Path.Combine(dir, "Data.sql"));
        Schedule form = Open<Schedule>(2);
        DataGridView grid = Get<DataGridView>(form, "dataGridView1");
        TextBox time = Get<TextBox>(form, "textBox1");
        Get<ComboBox>(form, "comboBox2").SelectedIndex = 1;
        Action<string, string> add = (at, radio) =>
        {
            time.Text = at;
            Get<RadioButton>(form, radio).Checked = true;
            Click(form, "button1");
        };
        add("23:30", "radioButton1");
        add("22:00", "radioButton2");
        Get<TextBox>(form, "textBox3").Text = "5";
        add("21:00", "radioButton4");
        // shut down 3 minutes after 20:00, start again the next day at 08:00: 717 minutes later
        Get<TextBox>(form, "textBox4").Text = "3";
        Get<ComboBox>(form, "comboBox3").SelectedIndex = 1;
        Get<TextBox>(form, "textBox5").Text = "08:00";
        add("20:00", "radioButton5");
        Assert.Equal(new[] { "T", "TL", "S05", "S03R0717" }, Column(grid, 8));
        Assert.Equal(new[] { "23:30", "22:00", "21:00", "20:00" }, Column(grid, 6));
        Assert.Equal("Everyday", grid[2, 0].Value);

        // Edit keeps the row's own time; another row's time is refused
        grid.CurrentCell = grid[1, 3];
        Get<RadioButton>(form, "radioButton2").Checked = true;
        Click(form, "button2");
        Assert.Equal(new[] { "T", "TL", "S05", "TL" }, Column(grid, 8));
        grid.CurrentCell = grid[1, 0];
        Click(form, "button2");
        Assert.Equal(Form1.words[149], messages.Last());
        Assert.Equal(new[] { "T", "TL", "S05", "TL" }, Rows("select EventCode from Schedule"));

        grid.CurrentCell = grid[1, 2];
        Click(form, "button3");
        Assert.Equal(new[] { "23:30", "22:00", "20:00" }, Column(grid, 6));
        Assert.Equal(new[] { "23:30", "22:00", "20:00" }, Rows("select Time from Schedule"));

        // an hour past 23 is refused by Add and by Edit; a one-time event tomorrow, restarting the same day, may be at an hour already past today
        add("24:00", "radioButton1");
        Assert.Equal(Form1.words[124] + " 00:00~23:59", messages.Last());
        grid.CurrentCell = grid[1, 0];
        time.Text = "24:00";
        Click(form, "button2");
        Assert.Equal(Form1.words[124] + " 00:00~23:59", messages.Last());
        Get<ComboBox>(form, "comboBox2").SelectedIndex = 0;
        Get<DateTimePicker>(form, "dateTimePicker1").Value = DateTime.Today.AddDays(1);
        Get<ComboBox>(form, "comboBox3").SelectedIndex = 0;
        Get<TextBox>(form, "textBox5").Text = "01:00";
        time.Text = "00:00";
        Get<RadioButton>(form, "radioButton5").Checked = true;
        Click(form, "button2");
        add("00:10", "radioButton5");
        Assert.Equal(new[] { "00:00", "22:00", "20:00", "00:10" }, Rows("select Time from Schedule"));
        Assert.Equal(new[] { "S03R0057", "S03R0047" }, Rows("select EventCode from Schedule where Repeat='NO'"));
        for (int i = 0; i < 6; i++)
            Assert.Equal("Schedule Change", Sent());
    }

    [Fact]
    public void SmsSettingSavesTestsAndRefusesAnEmptyPassword()
    {
        string config = Path.Combine(dir, "config.co");
        SMSSettingForm form = Open<SMSSettingForm>(3);
        TextBox password = Get<TextBox>(form, "textBox6");
        Assert.Equal("user", Get<TextBox>(form, "textBox8").Text);
        Assert.Equal("secret", password.Text);

        password.Text = "";
        Click(form, "button13");
        Assert.Equal("Please insert password!", messages.Last());
        Assert.False(File.Exists(Path.Combine(dir, "SMSTo.log")));

        password.Text = "secret";
        Get<TextBox>(form, "textBox7").Text = "0912345678";
        Click(form, "button13");
        Assert.Equal(Form1.words[168], messages.Last());
        Assert.Contains("provider=0 id=user phone=0912345678 text=Test", File.ReadAllText(Path.Combine(dir, "SMSTo.log")));

        Get<CheckBox>(form, "checkBox4").Checked = true;
        Get<TextBox>(form, "textBox17").Text = "UPS on line";
        Click(form, "button3");
        string[] lines = File.ReadAllLines(config);
        Assert.Equal(new[] { "http://www.every8d.com/,", "user,8D+U4JeoASs=", "0912345678", "False,text", "False,text", "True,UPS on line" }, lines.Skip(24).Take(6));
        Assert.Equal("SMS Setting Change", Sent());
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void OscillographDrawsTheReadingsOfADayAndOfAnHour()
    {
        Exec("SELECT * Into [Machine0] From [base]");
        Exec("SELECT * Into [Machine1] From [base]");
        for (int s = 0; s < 120; s += 2)
            Exec(string.Format("Insert Into [Machine1] Values('2020/05/04 10:{0:D2}:{1:D2}', 200, 150, 20, 60, 90, 28)", s / 60, s % 60));
        OscillographForm form = Open<OscillographForm>(4);
        PictureBox chart = Get<PictureBox>(form, "pictureBox1");
        Func<int, int, bool> blue = (x0, x1) => Enumerable.Range(x0, x1 - x0).Any(x => ((Bitmap)chart.Image).GetPixel(x, 105).ToArgb() == Color.Blue.ToArgb());
        Assert.False(blue(90, 1890));

        // the day: input voltage 200 V at 10:00 (x = 90 + 36000 s / 48)
        Get<ComboBox>(form, "comboBox21").SelectedIndex = 1;
        Get<DateTimePicker>(form, "dateTimePicker3").Value = new DateTime(2020, 5, 4);
        Click(form, "button32");
        Assert.True(blue(838, 843));
        Assert.False(blue(90, 830));

        // 10:00-10:59: two minutes of readings, x = 90 + s / 2
        Get<ComboBox>(form, "comboBox10").SelectedIndex = 11;
        Application.DoEvents();
        Assert.True(blue(90, 148));
        Assert.False(blue(152, 1890));
        // every load closed its connection: SQLite removes the log when the last one closes
        Assert.False(File.Exists(Path.Combine(dir, "Data.mdb-wal")));
    }
}
