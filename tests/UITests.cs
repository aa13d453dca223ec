using System;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using UserInterface;
using Xunit;

// The main window (Form1) run on the test thread under Xvfb: config.co, words, the forms, the service's UI link.
[Collection("ProgramFolder")]
public class UITests : IDisposable
{
    private readonly TcpListener service = new TcpListener(IPAddress.Loopback, 0);
    private readonly string dir = Repo.UiFolder("ui-tests");

    public UITests()
    {
        service.Start();
        NetClient.Port = ((IPEndPoint)service.LocalEndpoint).Port;
        GeneralForm.LanguageInd = 11;
    }

    public void Dispose()
    {
        GeneralForm.LanguageInd = 11;
        service.Stop();
        Directory.Delete(dir, true);
    }

    // the test thread's message loop, until done() or 10 s
    private static bool Pump(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return done();
    }

    private static bool Shows(Control control, string text)
    {
        return control.Text == text || control.Controls.Cast<Control>().Any(c => Shows(c, text));
    }

    [Fact]
    public void MainWindowShowsWhatTheServiceSendsAndSaysUIClose()
    {
        Form1 form = new Form1();
        Assert.Equal("Input Voltage", Form1.words[49]);
        Assert.Equal("2", Form1.MachineCount);
        Assert.Equal(new[] { "UPS-A", "UPS-B" }, Form1.MachineName);
        form.Show();
        Assert.True(Pump(() => service.Pending()));
        NetworkStream link = service.AcceptTcpClient().GetStream();
        link.ReadTimeout = 10000;
        byte[] sent = System.Text.Encoding.ASCII.GetBytes("M1,Machine connect\nM1,Q1Data,(218.5 188.0 219.9 023 49.9 2.23 25.0 00000000\r\nM2,Machine not connect\nUPSShutdown:5,1&Shutdown:3\n");
        link.Write(sent, 0, sent.Length);

        Assert.True(Pump(() => form.label1.Text.EndsWith("UPSShutdown:5,1&Shutdown:3")));
        Assert.Equal(new object[] { "UPS-A", "Machine connect", "218.5", "219.9", "49.9", "25.0", "2.23", "023" },
            form.dataGridView1.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        Assert.Equal("Machine not connect", form.dataGridView1[1, 1].Value);

        form.Close();
        Assert.Equal("UI Close", new StreamReader(link).ReadLine());
    }

    [Fact]
    public void EachFormOpensFromTheMainWindowAndFollowsTheLanguageChoice()
    {
        // Machine0 as the service makes it on its first start (DataCenter.InitDataBase); read by the data log and the oscillograph
        OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "\\Data.mdb");
        conn.Open();
        new OleDbCommand("SELECT * Into [Machine0] From [base]", conn).ExecuteNonQuery();
        conn.Close();
        Form1 form = new Form1();
        form.Show();
        // the forms' own "Finish!" boxes, closed as a user would
        System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer();
        ok.Interval = 300;
        ok.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
        ok.Start();

        foreach (Button b in form.Controls.OfType<Button>())
            b.PerformClick();
        form.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
        ok.Stop();

        Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray();
        Assert.Equal(new[] { "DataLogForm", "EventLogForm", "Schedule", "SMSSettingForm", "OscillographForm" }, forms.Select(f => f.GetType().Name));
        Assert.Equal("输入电压", Form1.words[49]);
        int[] button = { 99, 102, 140, 165, 121 };
        for (int i = 0; i < forms.Length; i++)
        {
            Assert.True(Shows(forms[i], Form1.words[button[i]]), forms[i].Name);
            forms[i].Close();
        }
        form.Close();
    }
}
