using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;
using System.Threading;
using System.ServiceProcess;



namespace UserInterface
{
    public partial class EventLogForm : System.Windows.Forms.Form
    {
        string[] AllSettingData;

        DataGridView datagrid;
        string fileName;

        public EventLogForm()
        {
            InitializeComponent();
            
        }
        public void ChangeLanguage(bool changLan)
        {

            System.Drawing.Graphics dpiGraphics = this.CreateGraphics();
            float dpiXs = dpiGraphics.DpiX;
            dpiGraphics.Dispose();

            float ratioX = dpiXs / 96f;


            if (GeneralForm.LanguageInd == 11)
            {

                this.label66.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);

                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Height = Convert.ToInt16(40 * ratioX);
                label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(152 * ratioX));
                label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;


                this.button27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);


            }
            else if (GeneralForm.LanguageInd == 12)
            {
                this.label66.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                label1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                label1.Height = Convert.ToInt16(23 * ratioX);
                label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(160 * ratioX)); 
                label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

                this.button27.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                this.label66.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                if (GeneralForm.LanguageInd == 8 || GeneralForm.LanguageInd == 9 || GeneralForm.LanguageInd == 15)
                {
                    label1.Height = Convert.ToInt16(40 * ratioX);
                    label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(152 * ratioX));
                    label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                }
                else
                {
                    label1.Height = Convert.ToInt16(23 * ratioX);
                    label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(160 * ratioX));
                    label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                }

                this.button27.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
            }

            if (changLan)
            {
                this.label66.Text = Form1.words[95] + ":";
                this.label77.Text = Form1.words[96] + ":";
                this.button23.Text = Form1.words[97];
                this.groupBox6.Text = Form1.words[102];
                this.checkBox7.Text = Form1.words[103];
                this.checkBox8.Text = Form1.words[104];
                this.checkBox10.Text = Form1.words[70];
                this.checkBox11.Text = Form1.words[72];
                this.checkBox1.Text = Form1.words[82];
                this.checkBox16.Text = Form1.words[87];
                this.checkBox13.Text = Form1.words[91];
                this.checkBox14.Text = Form1.words[105];
                this.checkBox12.Text = Form1.words[106];
                this.checkBox9.Text = Form1.words[107];
                this.checkBox5.Text = Form1.words[110];
                this.checkBox6.Text = Form1.words[111];
                this.button30.Text = Form1.words[108];
                this.button28.Text = Form1.words[109];
                this.button29.Text = Form1.words[102];

                this.label1.Text = Form1.words[98];
                this.button27.Text = Form1.words[99];
                this.button25.Text = Form1.words[100];
                this.button24.Text = Form1.words[101];
                
            }
        }
        string[] IndexToEvent = new string[13];

        private void EventLogForm_Load(object sender, EventArgs e)
        {


            System.Drawing.Graphics dpiGraphics = this.CreateGraphics();
            float dpiXs = dpiGraphics.DpiX;
            dpiGraphics.Dispose();

            float ratioX = dpiXs / 96f;

            if (GeneralForm.LanguageInd == 11)
            {

                this.label66.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);


                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Height = Convert.ToInt16(40 * ratioX);
                label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(152 * ratioX));
                label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;


                this.button27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);


                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);



            }
            else if (GeneralForm.LanguageInd == 12)
            {
                this.label66.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                label1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                label1.Height = Convert.ToInt16(23 * ratioX);
                label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(160 * ratioX)); 
                label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

                this.button27.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                this.label66.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.label77.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button23.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.groupBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox7.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox8.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox10.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox11.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox16.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox13.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox14.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox12.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox9.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox5.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.checkBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button30.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button28.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button29.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);


                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                if (GeneralForm.LanguageInd == 8 || GeneralForm.LanguageInd == 9 || GeneralForm.LanguageInd == 15)
                {
                    label1.Height = Convert.ToInt16(40 * ratioX);
                    label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(152 * ratioX));
                    label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                }
                else
                {
                    label1.Height = Convert.ToInt16(23 * ratioX);
                    label1.Location = new System.Drawing.Point(Convert.ToInt16(9 * ratioX), Convert.ToInt16(160 * ratioX)); 
                    label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                }

                this.button27.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button25.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                this.button24.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
            }
            this.label66.Text = Form1.words[95] + ":";
            this.label77.Text = Form1.words[96] + ":";
            this.button23.Text = Form1.words[97];
            this.groupBox6.Text = Form1.words[102];
            this.checkBox7.Text = Form1.words[103];
            this.checkBox8.Text = Form1.words[104];
            this.checkBox10.Text = Form1.words[70];
            this.checkBox11.Text = Form1.words[72];
            this.checkBox1.Text = Form1.words[82];
            this.checkBox16.Text = Form1.words[87];
            this.checkBox13.Text = Form1.words[91];
            this.checkBox14.Text = Form1.words[105];
            this.checkBox12.Text = Form1.words[106];
            this.checkBox9.Text = Form1.words[107];
            this.checkBox5.Text = Form1.words[110];
            this.checkBox6.Text = Form1.words[111];
            this.button30.Text = Form1.words[108];
            this.button28.Text = Form1.words[109];
            this.button29.Text = Form1.words[102];

            this.label1.Text = Form1.words[98];
            this.button27.Text = Form1.words[99];
            this.button25.Text = Form1.words[100];
            this.button24.Text = Form1.words[101];


            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            defaultSet();

            dateTimePicker2.Value = DateTime.Now;
            String SelectDate = dateTimePicker2.Value.ToString("yyyy/MM");
            LoadData("All", SelectDate);
        }

        void defaultSet()
        {
            this.dataGridView2.Height = this.ClientSize.Height - this.dataGridView2.Location.Y - 7;
            dateTimePicker2.Format = DateTimePickerFormat.Custom;
            dateTimePicker2.CustomFormat = "yyyy/MM";
            var reader2 = @"\config.co";
            AllSettingData = System.IO.File.ReadAllLines(Application.StartupPath + reader2);
            this.comboBox14.Items.Add("All");
            if (AllSettingData[1] == "1")
            {
                this.comboBox14.Items.Add(AllSettingData[2].Split(',')[0]);
            }
            if (AllSettingData[1] == "2")
            {
                this.comboBox14.Items.Add(AllSettingData[2].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[3].Split(',')[0]);
            }

            if (AllSettingData[1] == "3")
            {
                this.comboBox14.Items.Add(AllSettingData[2].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[3].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[4].Split(',')[0]);

            }

            if (AllSettingData[1] == "4")
            {
                this.comboBox14.Items.Add(AllSettingData[2].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[3].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[4].Split(',')[0]);
                this.comboBox14.Items.Add(AllSettingData[5].Split(',')[0]);
            }

            this.comboBox14.SelectedIndex = 0;
        }

        private void button23_Click(object sender, EventArgs e)
        {

            string machineName = null;
            if (this.comboBox14.SelectedIndex == 0)
            {
                machineName = "All";
            }
            else if (this.comboBox14.SelectedIndex == 1)
            {
                machineName = "Machine1";
            }
            else if (this.comboBox14.SelectedIndex == 2)
            {
                machineName = "Machine2";
            }
            else if (this.comboBox14.SelectedIndex == 3)
            {
                machineName = "Machine3";
            }
            else if (this.comboBox14.SelectedIndex == 4)
            {
                machineName = "Machine4";
            }
            String SelectDate = dateTimePicker2.Value.ToString("yyyy/MM");
            LoadData(machineName, SelectDate);
        }

        private void LoadData(String machineName, string SelectDate)
        {
            OleDbConnection connection = null;
            OleDbDataAdapter dataAdapter = null;
            DataSet set = null;

            DataTable tab = new DataTable("EventList1");

            DataColumn column1 = new DataColumn(Form1.words[112]);
            column1.DataType = System.Type.GetType("System.String");
            DataColumn column2 = new DataColumn(Form1.words[65]);
            column2.DataType = System.Type.GetType("System.String");
            DataColumn column3 = new DataColumn(Form1.words[113]);
            column3.DataType = System.Type.GetType("System.String");
            tab.Columns.Add(column1);
            tab.Columns.Add(column2);
            tab.Columns.Add(column3);

            IndexToEvent[1] = Form1.words[70];
            IndexToEvent[2] = Form1.words[72];
            IndexToEvent[3] = "";
            IndexToEvent[4] = Form1.words[82];
            IndexToEvent[5] = "";
            IndexToEvent[6] = Form1.words[87];
            IndexToEvent[7] = Form1.words[91];
            IndexToEvent[8] = Form1.words[105];
            IndexToEvent[9] = Form1.words[106];
            IndexToEvent[10] = Form1.words[103];
            IndexToEvent[11] = Form1.words[104];
            IndexToEvent[12] = Form1.words[107];
            try
            {
                String strOLEDB = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + Application.StartupPath + "\\Data.mdb;Jet OLEDB:Database Password=";
                connection = new OleDbConnection(strOLEDB);
                connection.Open();

                string Select;
                if (machineName == "All")
                {
                    Select = "select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? Order by  [date]";
                }
                else
                {
                    Select = "select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? and MachineName = ? Order by  [date]";
                }
                dataAdapter = new OleDbDataAdapter(Select, connection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@SelectDate", SelectDate);
                if (machineName != "All")
                {
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@MachineName", machineName);
                }
                set = new DataSet();
                dataAdapter.Fill(set, "EventList");
                this.dataGridView1.DataSource = set.Tables["EventList"];


                //讀取dataGridView1
                DataRow ro;

                int NUM = (this.dataGridView1.RowCount) - 1;
                for (int i = 0; i < NUM; i++)
                {
                    ro = tab.NewRow();
                    ro[0] = Convert.ToString(dataGridView1[0, i].Value); 
                    
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine1")
                    {
                        ro[1] = AllSettingData[2].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine2")
                    {
                        ro[1] = AllSettingData[3].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine3")
                    {
                        ro[1] = AllSettingData[4].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine4")
                    {
                        ro[1] = AllSettingData[5].Split(',')[0];
                    }
                    

                    ro[2] = IndexToEvent[Convert.ToInt16(dataGridView1[2, i].Value)];
                    tab.Rows.Add(ro);
                }
                MessageBox.Show(Form1.words[114]+" !");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (connection != null) connection.Close();
                if (dataAdapter != null) dataAdapter.Dispose();
                if (set != null) set.Dispose();
            }
            this.dataGridView2.DataSource = tab;
            this.dataGridView2.Rows[0].Selected = true;

            this.dataGridView2.Columns[0].Width = 155;
            this.dataGridView2.Columns[1].Width = 180;
            this.dataGridView2.Columns[2].Width = 140;
        }

        private void button30_Click(object sender, EventArgs e)
        {
            checkBox1.Checked = true;
            checkBox7.Checked = true;
            checkBox8.Checked = true;
            checkBox9.Checked = true;
            checkBox10.Checked = true;
            checkBox11.Checked = true;
            checkBox12.Checked = true;
            checkBox13.Checked = true;
            checkBox14.Checked = true;
            checkBox16.Checked = true;
        }

        private void button28_Click(object sender, EventArgs e)
        {
            checkBox1.Checked = false;
            checkBox7.Checked = false;
            checkBox8.Checked = false;
            checkBox9.Checked = false;
            checkBox10.Checked = false;
            checkBox11.Checked = false;
            checkBox12.Checked = false;
            checkBox13.Checked = false;
            checkBox14.Checked = false;
            checkBox16.Checked = false;
        }

        private void button29_Click(object sender, EventArgs e)
        {
            string machineName = null;
            if (this.comboBox14.SelectedIndex == 0)
            {
                machineName = "All";
            }
            else if (this.comboBox14.SelectedIndex == 1)
            {
                machineName = "Machine1";
            }
            else if (this.comboBox14.SelectedIndex == 2)
            {
                machineName = "Machine2";
            }
            else if (this.comboBox14.SelectedIndex == 3)
            {
                machineName = "Machine3";
            }
            else if (this.comboBox14.SelectedIndex == 4)
            {
                machineName = "Machine4";
            }

            string SelectDate = dateTimePicker2.Value.ToString("yyyy/MM");

            DataTable tab = new DataTable("EventList1");

            DataColumn column1 = new DataColumn("Data time");
            column1.DataType = System.Type.GetType("System.String");
            DataColumn column2 = new DataColumn("Machine Name");
            column2.DataType = System.Type.GetType("System.String");
            DataColumn column3 = new DataColumn("Event");
            column3.DataType = System.Type.GetType("System.String");
            tab.Columns.Add(column1);
            tab.Columns.Add(column2);
            tab.Columns.Add(column3);
            
            OleDbConnection connection = null;
            OleDbDataAdapter dataAdapter = null;
            DataSet set = null;

            try
            {
                String strOLEDB = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + Application.StartupPath + "\\Data.mdb;Jet OLEDB:Database Password=";
                connection = new OleDbConnection(strOLEDB);
                connection.Open();

                string Select;

                if (machineName == "All")
                {
                    Select = "select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? ";

                }
                else
                {
                    Select = "select Format(Date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [MachineName] as [Machine Name] , [EventIndex] as [Event] from AllEvent where Format(date, 'yyyy/mm') = ? and MachineName = ? ";
                }
                    if (checkBox7.Checked || checkBox8.Checked  || checkBox10.Checked || checkBox11.Checked|| checkBox1.Checked || checkBox16.Checked || checkBox13.Checked || checkBox14.Checked || checkBox12.Checked || checkBox9.Checked)
                    {
                        Select += "and (";
                    }

                    if (checkBox7.Checked)
                    {
                        Select += " EventIndex=10 " ;
                    }
                    if (checkBox8.Checked)
                    {
                        Select += "or EventIndex=11 " ;
                    }

                    if (checkBox10.Checked)
                    {
                        Select += "or EventIndex=1 " ;
                    }
                    if (checkBox11.Checked)
                    {
                        Select += "or EventIndex=2 ";
                    }
                    
                    if (checkBox1.Checked)
                    {
                        Select += "or EventIndex=4 " ;
                    }


                    if (checkBox16.Checked)
                    {
                        Select += "or EventIndex=6 " ;
                    }

                    if (checkBox13.Checked)
                    {
                        Select += "or EventIndex=7 ";
                    }
                    if (checkBox14.Checked)
                    {
                        Select += "or EventIndex=8 ";
                    }
                    if (checkBox12.Checked)
                    {
                        Select += "or EventIndex=9 ";
                    }
                    if (checkBox9.Checked)
                    {
                        Select += "or EventIndex=12 ";
                    }
                    if (checkBox7.Checked || checkBox8.Checked || checkBox10.Checked || checkBox11.Checked || checkBox1.Checked || checkBox16.Checked || checkBox13.Checked || checkBox14.Checked || checkBox12.Checked || checkBox9.Checked)
                    {
                        Select += ")";
                    }
                    
                    Select += " Order by  [date]";
                    Select = Select.Replace("(or", "(");
                dataAdapter = new OleDbDataAdapter(Select, connection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@SelectDate", SelectDate);
                if (machineName != "All")
                {
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@MachineName", machineName);
                }
                set = new DataSet();
                dataAdapter.Fill(set, "EventList");
                this.dataGridView1.DataSource = set.Tables["EventList"];

                DataRow ro;

                int NUM = (this.dataGridView1.RowCount) - 1;
                for (int i = 0; i < NUM; i++)
                {
                    ro = tab.NewRow();
                    ro[0] = Convert.ToString(dataGridView1[0, i].Value);
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine1")
                    {
                        ro[1] = AllSettingData[2].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine2")
                    {
                        ro[1] = AllSettingData[3].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine3")
                    {
                        ro[1] = AllSettingData[4].Split(',')[0];
                    }
                    if (Convert.ToString(dataGridView1[1, i].Value) == "Machine4")
                    {
                        ro[1] = AllSettingData[5].Split(',')[0];
                    }
                    ro[2] = IndexToEvent[Convert.ToInt16(dataGridView1[2, i].Value)];
                    tab.Rows.Add(ro);
                }
                MessageBox.Show(Form1.words[114] + " !");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (connection != null) connection.Close();
                if (dataAdapter != null) dataAdapter.Dispose();
                if (set != null) set.Dispose();
            }
            this.dataGridView2.DataSource = tab;
            this.dataGridView2.Rows[0].Selected = true;

            this.dataGridView2.Columns[0].Width = 150;
            this.dataGridView2.Columns[1].Width = 180;
            this.dataGridView2.Columns[2].Width = 120;
        }

        private void button25_Click(object sender, EventArgs e)
        {
            dataGridView2.Rows[0].Selected = true;
            //move focus
            dataGridView2.CurrentCell = dataGridView2.Rows[0].IsNewRow ? null : dataGridView2.Rows[0].Cells[0];
        }

        private void button24_Click(object sender, EventArgs e)
        {
            try
            {
                Int32 EndIndex = (dataGridView2.RowCount);
                dataGridView2.Rows[EndIndex - 2].Selected = true;
                //move focus
                dataGridView2.CurrentCell = dataGridView2.Rows[EndIndex - 2].Cells[0];
            }
            catch
            {
                dataGridView2.Rows[0].Selected = true;
                //move focus
                dataGridView2.CurrentCell = dataGridView2.Rows[0].IsNewRow ? null : dataGridView2.Rows[0].Cells[0];
            }
        }

        private void dataGridView2_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridView2.Rows.Count > 0)
            {
                if (e.RowIndex > -1)
                {
                    dataGridView2.Rows[e.RowIndex].Selected = true;
                }
            }
        }

        private void button27_Click(object sender, EventArgs e)
        {
            //判斷是否有安裝excel

            bool ExcelInstall = false;
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("excel.application");
            if (regKey == null)    //未安装Excel
            {
                ExcelInstall = false;
            }
            else
            {
                ExcelInstall = true;
                regKey.Close();
            }
            if (ExcelInstall == true)
            {

                if (dataGridView2.RowCount > 1)
                {
                    string fileName2;
                    fileName2 = dateTimePicker2.Value.ToString("yyyyMM") + "EventLog";

                    saveFileDialog1.Filter = "Excel files (*.xls)|*.xls";
                    saveFileDialog1.FilterIndex = 2;
                    saveFileDialog1.RestoreDirectory = true;

                    saveFileDialog1.FileName = fileName2 + ".xls";
                    saveFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        datagrid = dataGridView2;
                        fileName = saveFileDialog1.FileName;
                        button27.Enabled = false;
                        button25.Enabled = false;
                        button24.Enabled = false;
                        button23.Enabled = false;

                        button30.Enabled = false;
                        button29.Enabled = false;
                        button28.Enabled = false;
                        ExportData();
                    }
                    else
                    {
                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;

                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show(Form1.words[118] + "!", Form1.words[119]);
                }
            }
            else
            {
                MessageBox.Show(Form1.words[191]);

                button27.Enabled = true;
                button25.Enabled = true;
                button24.Enabled = true;
                button23.Enabled = true;

                button30.Enabled = true;
                button29.Enabled = true;
                button28.Enabled = true;
            }
        }

        private void ExportData()
        {
            string extension = fileName.Substring(fileName.LastIndexOf(".") + 1);
            if (extension.Equals("xls", StringComparison.CurrentCultureIgnoreCase))
            {
                Excel.Application excel = new Excel.Application();//lauch excel application  
                if (excel == null)
                {
                    MessageBox.Show(Form1.words[115]);
                }
                else
                {
                    try
                    {

                        excel.DisplayAlerts = false;
                        excel.Workbooks.Add(true);

                        excel.Visible = false;
                        Excel.Range range1 = excel.get_Range("A1", "D1");
                        range1.MergeCells = true;
                        range1.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                        range1.Font.FontStyle = "粗斜體";

                        Excel.Range range2 = excel.get_Range("A2", "D2");
                        range2.MergeCells = true;
                        range2.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                        range2.Font.FontStyle = "粗斜體";

                        Excel.Range range3 = excel.get_Range("A3", "C3");
                        range3.Interior.ColorIndex = 36;

                        Excel.Range colwid1 = excel.get_Range("A1", "A1").EntireColumn;
                        colwid1.NumberFormatLocal = "yyyy/mm/dd hh:mm:ss";

                        excel.Cells[1, 1] = this.label66.Text + comboBox14.SelectedItem;
                        range1.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                        excel.Cells[2, 1] = this.label77.Text + dateTimePicker2.Value.ToString("yyyy/MM");
                        range2.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                        for (int i = 0; i < datagrid.Columns.Count; i++)
                        {
                            excel.Cells[3, i + 1] = datagrid.Columns[i].HeaderText;
                        }

                        int q = datagrid.Rows.Count / 100;
                        for (int i = 0; i < datagrid.Rows.Count - 1; i++)
                        {
                            for (int j = 0; j < datagrid.Columns.Count; j++)
                            {
                                excel.Cells[i + 4, j + 1] = datagrid[j, i].Value;
                            }
                            if (q == 0)
                            {
                                progressBar1.Value = 100;
                            }
                            else
                            {
                                if (i % q == 0)
                                {
                                    int q2 = i / q;
                                    if (q2 < 100)
                                    {
                                        progressBar1.Value = i / q;
                                    }
                                    else
                                    {
                                        progressBar1.Value = 100;
                                    }
                                }
                            }

                        }
                        excel.Cells.EntireColumn.AutoFit();//自動調整欄位寬度 
                        excel.Workbooks[1].SaveCopyAs(fileName);
                        MessageBox.Show(Form1.words[116]+"! \n"+ Form1.words[117]+":"+fileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        excel.Quit();

                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;

                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                    }
                    //收集剩餘的記憶體
                    GC.Collect();
                }
            }
            else
            {
                button27.Enabled = true;
                button25.Enabled = true;
                button24.Enabled = true;
                button23.Enabled = true;

                button30.Enabled = true;
                button29.Enabled = true;
                button28.Enabled = true;
            }

        }
    }
}
