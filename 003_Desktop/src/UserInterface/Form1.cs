using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace UserInterface
{
    /// <summary>
    /// 主視窗: 各機器連線狀態與Q1即時資料, 關機訊息, 開啟各功能視窗, 語言切換.
    /// </summary>
    public class Form1 : Form
    {
        public static string[] words;
        public static string[] MachineName;
        public static string MachineCount;

        internal NetClient net;
        internal DataGridView dataGridView1 = new DataGridView();
        internal Label label1 = new Label();
        private ComboBox comboBox1 = new ComboBox();

        public Form1()
        {
            LoadWords();
            //config.co: 第1行為機器數量, 第2行起欄位0為機器名稱
            string[] AllSettingData = File.ReadAllLines(Application.StartupPath + "\\config.co");
            MachineCount = AllSettingData[1];
            MachineName = new string[Convert.ToInt16(MachineCount)];
            for (int i = 0; i < MachineName.Length; i++)
            {
                MachineName[i] = AllSettingData[i + 2].Split(',')[0];
            }

            this.Text = "UPS Utility";
            this.ClientSize = new Size(800, 260);
            string[] buttonText = { "Data Log", "Event Log", "Schedule", "SMS Setting", "Oscillograph" };
            for (int i = 0; i < buttonText.Length; i++)
            {
                Button button = new Button();
                button.Text = buttonText[i];
                button.Tag = i;
                button.SetBounds(10 + i * 115, 10, 110, 28);
                button.Click += new EventHandler(button_Click);
                this.Controls.Add(button);
            }
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Items.Add("English");
            comboBox1.Items.Add("简体中文");
            comboBox1.SetBounds(640, 12, 150, 24);
            comboBox1.SelectedIndex = GeneralForm.LanguageInd - 11;
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            this.Controls.Add(comboBox1);

            dataGridView1.SetBounds(10, 50, 780, 170);
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.ColumnCount = 8;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.Columns[1].FillWeight = 160;
            foreach (string name in MachineName)
            {
                dataGridView1.Rows.Add(name);
            }
            SetHeader();
            this.Controls.Add(dataGridView1);
            label1.SetBounds(10, 230, 780, 20);
            label1.UseMnemonic = false;
            this.Controls.Add(label1);

            this.Load += new EventHandler(Form1_Load);
            this.FormClosing += new FormClosingEventHandler(Form1_FormClosing);
        }

        //視窗建立後才連線, 收到的訊息才能轉到UI執行緒
        void Form1_Load(object sender, EventArgs e)
        {
            net = new NetClient(new NetClient.ReceiveHandler(net_Receive));
        }

        //讀取 Language\<LanguageInd>.txt, 第N行為words[N]
        private static void LoadWords()
        {
            string[] lines = File.ReadAllLines(Application.StartupPath + "\\Language\\" + GeneralForm.LanguageInd + ".txt", Encoding.UTF8);
            words = new string[Math.Max(lines.Length, 192)];
            lines.CopyTo(words, 0);
        }

        private void SetHeader()
        {
            int[] header = { 95, 0, 49, 50, 51, 52, 53, 54 };
            for (int i = 0; i < header.Length; i++)
            {
                dataGridView1.Columns[i].HeaderText = header[i] == 0 ? "" : words[header[i]];
            }
            dataGridView1.Invalidate();
        }

        void button_Click(object sender, EventArgs e)
        {
            switch ((int)((Button)sender).Tag)
            {
                case 0:
                    new DataLogForm().Show();
                    break;
                case 1:
                    new EventLogForm().Show();
                    break;
                case 2:
                    Schedule schedule = new Schedule();
                    schedule.usenet(net);
                    schedule.Show();
                    break;
                case 3:
                    SMSSettingForm sms = new SMSSettingForm();
                    sms.UseNet(net);
                    sms.Show();
                    break;
                case 4:
                    new OscillographForm().Show();
                    break;
            }
        }

        void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GeneralForm.LanguageInd = 11 + comboBox1.SelectedIndex;
            LoadWords();
            SetHeader();
            foreach (Form form in Application.OpenForms)
            {
                if (form is DataLogForm)
                    ((DataLogForm)form).ChangeLanguage(true);
                else if (form is EventLogForm)
                    ((EventLogForm)form).ChangeLanguage(true);
                else if (form is Schedule)
                    ((Schedule)form).ChangeLanguage(true);
                else if (form is SMSSettingForm)
                    ((SMSSettingForm)form).ChangeLanguage(true);
                else if (form is OscillographForm)
                    ((OscillographForm)form).ChangeLanguage(true);
            }
        }

        //服務程式的訊息由背景執行緒送來, 轉到UI執行緒顯示
        void net_Receive(string msg)
        {
            try
            {
                this.BeginInvoke(new NetClient.ReceiveHandler(ShowMessage), msg);
            }
            catch
            {
            }
        }

        //M<n>,Machine connect / M<n>,Machine not connect / M<n>,Q1Data,(...  及關機訊息
        void ShowMessage(string msg)
        {
            string[] part = msg.Split(',');
            if (msg.StartsWith("UPSShutdown") || msg.StartsWith("Shutdown"))
            {
                label1.Text = DateTime.Now.ToString("HH:mm:ss ") + msg;
            }
            else if (part.Length > 1 && part[0].Length == 2 && part[0][0] == 'M')
            {
                int row = part[0][1] - '1';
                if (row < 0 || row >= dataGridView1.Rows.Count)
                    return;
                if (part[1] == "Machine connect" || part[1] == "Machine not connect")
                {
                    dataGridView1[1, row].Value = part[1];
                }
                else if (part[1] == "Q1Data" && part[2].Length >= 37)
                {
                    //輸入電壓, 輸出電壓, 頻率, 溫度, 電池, 負載
                    string q1 = part[2];
                    //收到資料即為已連線 (UI 晚於連線啟動時沒有 Machine connect)
                    dataGridView1[1, row].Value = "Machine connect";
                    dataGridView1[2, row].Value = q1.Substring(1, 5);
                    dataGridView1[3, row].Value = q1.Substring(13, 5);
                    dataGridView1[4, row].Value = q1.Substring(23, 4);
                    dataGridView1[5, row].Value = q1.Substring(33, 4);
                    dataGridView1[6, row].Value = q1.Substring(28, 4);
                    dataGridView1[7, row].Value = q1.Substring(19, 3);
                }
            }
        }

        void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            net.ClientSendCommand("UI Close");
        }
    }
}
