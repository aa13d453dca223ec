/*
 * Shows logged readings for one machine on one day and can export them to an Excel workbook. On
 * load, the form applies fonts and texts for the current language and fills the machine list from
 * a config file next to the program. It then queries the table for the first machine for today's
 * date. The OK button re-queries for the chosen machine and date through the same LoadData method.
 * Export checks that Excel is registered, asks for a file name, stores the grid and path in
 * fields, and calls ExportData, which writes the sheet and reports progress. First and Last move
 * the selection in the grid.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading;

#endregion

namespace UserInterface
{
    /// <summary>
    /// Data log form.
    /// </summary>
    public class DataLogForm : System.Windows.Forms.Form
    {
        #region Declarations
        private System.Windows.Forms.Button button20;
        private System.Windows.Forms.ComboBox comboBox12;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.Button button19;
        private System.Windows.Forms.Button button18;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label label54;
        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //宣告
        private DataSet ds = null;
        //宣告目前的機種
        private string machinenum;
        /// <summary>
        /// Date text in "yyyy/MM/dd" form; Load sets it to today, while button20_Click uses its own
        /// local of the same name.
        /// </summary>
        private string SelectDate;
        private Label label1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Grid handed to ExportData by button16_Click; it must be set before ExportData runs.
        /// </summary>
        private DataGridView datagrid;
        /// <summary>
        /// Target path chosen in the save dialog, set by button16_Click just before it calls
        /// ExportData, which reads it.
        /// </summary>
        private string fileName;
        private Label label2;
        private ProgressBar progressBar1;
        private Label label3;

        #endregion

        #region  Constructors and Destructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataLogForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms
            //
            // Disable illegalCrossThreadCall exception for this application.
            CheckForIllegalCrossThreadCalls = false;
            InitializeComponent();
        }

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only releases designer components when called from Dispose(), not from the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataLogForm));
            this.button20 = new System.Windows.Forms.Button();
            this.comboBox12 = new System.Windows.Forms.ComboBox();
            this.label65 = new System.Windows.Forms.Label();
            this.button19 = new System.Windows.Forms.Button();
            this.button18 = new System.Windows.Forms.Button();
            this.button16 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label54 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // button20
            // 
            this.button20.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button20.Location = new System.Drawing.Point(515, 8);
            this.button20.Name = "button20";
            this.button20.Size = new System.Drawing.Size(75, 23);
            this.button20.TabIndex = 35;
            this.button20.Text = "OK";
            this.button20.UseVisualStyleBackColor = true;
            this.button20.Click += new System.EventHandler(this.button20_Click);
            // 
            // comboBox12
            // 
            this.comboBox12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox12.FormattingEnabled = true;
            this.comboBox12.Location = new System.Drawing.Point(130, 10);
            this.comboBox12.Name = "comboBox12";
            this.comboBox12.Size = new System.Drawing.Size(126, 20);
            this.comboBox12.TabIndex = 34;
            // 
            // label65
            // 
            this.label65.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label65.Location = new System.Drawing.Point(6, 8);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(118, 23);
            this.label65.TabIndex = 33;
            this.label65.Text = "Machine :";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button19
            // 
            this.button19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button19.Location = new System.Drawing.Point(601, 44);
            this.button19.Name = "button19";
            this.button19.Size = new System.Drawing.Size(75, 23);
            this.button19.TabIndex = 32;
            this.button19.Text = "Last";
            this.button19.UseVisualStyleBackColor = true;
            this.button19.Click += new System.EventHandler(this.button19_Click);
            // 
            // button18
            // 
            this.button18.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button18.Location = new System.Drawing.Point(524, 44);
            this.button18.Name = "button18";
            this.button18.Size = new System.Drawing.Size(75, 23);
            this.button18.TabIndex = 31;
            this.button18.Text = "First";
            this.button18.UseVisualStyleBackColor = true;
            this.button18.Click += new System.EventHandler(this.button18_Click);
            // 
            // button16
            // 
            this.button16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button16.Location = new System.Drawing.Point(431, 44);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(90, 23);
            this.button16.TabIndex = 29;
            this.button16.Text = "Export";
            this.button16.UseVisualStyleBackColor = true;
            this.button16.Click += new System.EventHandler(this.button16_Click);
            // 
            // dataGridView1
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Location = new System.Drawing.Point(6, 85);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.Size = new System.Drawing.Size(669, 401);
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(321, 8);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(184, 22);
            this.dateTimePicker1.TabIndex = 0;
            this.dateTimePicker1.Value = new System.DateTime(2009, 6, 11, 0, 0, 0, 0);
            // 
            // label54
            // 
            this.label54.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label54.Location = new System.Drawing.Point(252, 8);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(60, 23);
            this.label54.TabIndex = 1;
            this.label54.Text = "Date :";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(630, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 23);
            this.label1.TabIndex = 36;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(573, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 23);
            this.label2.TabIndex = 37;
            this.label2.Text = "label2";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(130, 44);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(297, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 38;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 23);
            this.label3.TabIndex = 39;
            this.label3.Text = "Work Progress";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DataLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(681, 492);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button20);
            this.Controls.Add(this.comboBox12);
            this.Controls.Add(this.label65);
            this.Controls.Add(this.button19);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.button18);
            this.Controls.Add(this.button16);
            this.Controls.Add(this.label54);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DataLogForm";
            this.Text = "Data Log";
            this.Load += new System.EventHandler(this.DataLogForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Controller

        /// <summary>
        /// Load主函式.
        /// </summary>
        void DataLogForm_Load(object sender, System.EventArgs e)
        {
            //menu資料讀取
            defaultSet();
            // Table name for the first query; it matches index 0, which defaultSet selects in the
            // combo box, so the list and the data agree at start.
            machinenum = "Machine0";
            //Label顯示目前日期
            SelectDate = DateTime.Today.ToString("yyyy/MM/dd");
            //讀Access資料庫的資料
            LoadData(machinenum, SelectDate);
        }
        /// <summary>
        /// ChangeLanguage主函式.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            //取得視窗的DPI數值
            Graphics dpiGraphics = CreateGraphics();
            // DPI ratio against the 96-DPI design base, used to scale label3's pixel size and
            // position. At 120 DPI, rat is 1.25, so the English height 40 becomes 50 and the Y
            // offset 36 becomes 45.
            float X = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float rat = X / 96;
            //use case 轉換語系
            if (GeneralForm.LanguageInd == 11)//英文
            {
                // The English layout makes label3 taller and moves it up so a longer caption can
                // wrap onto two lines.
                label65.Font = new Font("Arial", 9, FontStyle.Regular);
                label54.Font = new Font("Arial", 9, FontStyle.Regular);
                button20.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Height = Convert.ToInt16(40 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(36 * rat));
                label3.TextAlign = ContentAlignment.MiddleRight;
                button16.Font = new Font("Arial", 9, FontStyle.Regular);
                button18.Font = new Font("Arial", 9, FontStyle.Regular);
                button19.Font = new Font("Arial", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, FontStyle.Regular);

            }
            else if (GeneralForm.LanguageInd == 12)//大陸
            {
                // Language 12 uses a 12-point font here, including the grid headers, while
                // defaultSet gives the headers 14 points.
                label65.Font = new Font("新細明體", 12, FontStyle.Regular);
                label54.Font = new Font("新細明體", 12, FontStyle.Regular);
                button20.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Height = Convert.ToInt16(23 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(44 * rat));
                label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                button16.Font = new Font("新細明體", 12, FontStyle.Regular);
                button18.Font = new Font("新細明體", 12, FontStyle.Regular);
                button19.Font = new Font("新細明體", 12, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 12, FontStyle.Regular);

            }
            else//中文
            {
                // Any LanguageInd other than 11 or 12 falls through to this 9-point layout.
                label65.Font = new Font("新細明體", 9, FontStyle.Regular);
                label54.Font = new Font("新細明體", 9, FontStyle.Regular);
                button20.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Height = Convert.ToInt16(23 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(44 * rat));
                label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                button16.Font = new Font("新細明體", 9, FontStyle.Regular);
                button18.Font = new Font("新細明體", 9, FontStyle.Regular);
                button19.Font = new Font("新細明體", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            //use case系統文字
            if (changLan == true)
            {


                // Only rewrites captions when asked. The grid header lines need the grid to
                // already have at least seven columns, which LoadData creates; before that,
                // Columns[0] throws.
                label65.Text = Form1.words[95] + ":";
                label54.Text = Form1.words[96] + ":";
                button20.Text = Form1.words[97];
                label3.Text = Form1.words[98] + ":";
                button16.Text = Form1.words[99];
                button18.Text = Form1.words[100];
                button19.Text = Form1.words[101];
                // Column order follows the SELECT list in LoadData: time, input voltage, output
                // voltage, load, frequency, battery capacity, temperature. The word indexes are
                // not sequential, so keep each index paired with its column.
                dataGridView1.Columns[0].HeaderText = Form1.words[148];
                dataGridView1.Columns[1].HeaderText = Form1.words[49];
                dataGridView1.Columns[2].HeaderText = Form1.words[50];
                dataGridView1.Columns[3].HeaderText = Form1.words[54];
                dataGridView1.Columns[4].HeaderText = Form1.words[51];
                dataGridView1.Columns[5].HeaderText = Form1.words[53];
                dataGridView1.Columns[6].HeaderText = Form1.words[52];
            }
        }
        /// <summary>
        /// defaultSet主函式.
        /// </summary>
        private void defaultSet()
        {
            //取得視窗的DPI數值
            Graphics dpiGraphics = CreateGraphics();
            // Same DPI ratio as in ChangeLanguage, for example 144 DPI gives 1.5.
            float X = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float rat = X / 96;
            //use case 轉換語系
            if (GeneralForm.LanguageInd == 11)//英文
            {
                label65.Font = new Font("Arial", 9, FontStyle.Regular);
                label54.Font = new Font("Arial", 9, FontStyle.Regular);
                button20.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Height = Convert.ToInt16(40 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(36 * rat));
                // Unlike ChangeLanguage, the English layout here aligns label3 to the left.
                label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                button16.Font = new Font("Arial", 9, FontStyle.Regular);
                button18.Font = new Font("Arial", 9, FontStyle.Regular);
                button19.Font = new Font("Arial", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (GeneralForm.LanguageInd == 12)//大陸
            {
                label65.Font = new Font("新細明體", 12, FontStyle.Regular);
                label54.Font = new Font("新細明體", 12, FontStyle.Regular);
                button20.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Height = Convert.ToInt16(23 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(44 * rat));
                label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                button16.Font = new Font("新細明體", 12, FontStyle.Regular);
                button18.Font = new Font("新細明體", 12, FontStyle.Regular);
                button19.Font = new Font("新細明體", 12, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 14, FontStyle.Regular);
            }
            else//中文
            {
                label65.Font = new Font("新細明體", 9, FontStyle.Regular);
                label54.Font = new Font("新細明體", 9, FontStyle.Regular);
                button20.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Height = Convert.ToInt16(23 * rat);
                label3.Location = new System.Drawing.Point(Convert.ToInt16(6 * rat), Convert.ToInt16(44 * rat));
                label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                button16.Font = new Font("新細明體", 9, FontStyle.Regular);
                button18.Font = new Font("新細明體", 9, FontStyle.Regular);
                button19.Font = new Font("新細明體", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            // Captions are always loaded here, unlike ChangeLanguage, which only sets them when
            // its flag is true.
            label65.Text = Form1.words[95] + ":";
            label54.Text = Form1.words[96] + ":";
            button20.Text = Form1.words[97];
            label3.Text = Form1.words[98] + ":";
            button16.Text = Form1.words[99];
            button18.Text = Form1.words[100];
            button19.Text = Form1.words[101];



            // Leading backslash because it is appended directly to StartupPath.
            string path = @"\config.co";
            //顯示系統日期
            dateTimePicker1.Format = DateTimePickerFormat.Custom;
            // The picker shows the same "yyyy/MM/dd" pattern that LoadData's date filter compares
            // against.
            dateTimePicker1.CustomFormat = "yyyy/MM/dd";
            dateTimePicker1.Value = DateTime.Now;
            //開啟檔案
            string[] filelines = System.IO.File.ReadAllLines(System.Windows.Forms.Application.StartupPath + path);
            string[] tmp;
            if (filelines[1] == "1")
            {
                tmp = filelines[2].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);

            }
            if (filelines[1] == "2")
            {
                tmp = filelines[2].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[3].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
            }
            if (filelines[1] == "3")
            {
                tmp = filelines[2].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[3].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[4].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
            }
            if (filelines[1] == "4")
            {
                tmp = filelines[2].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[3].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[4].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
                tmp = filelines[5].Split(char.Parse(","));
                comboBox12.Items.Add(tmp[0]);
            }
            //初始為機種0
            comboBox12.SelectedIndex = 0;
        }

        #endregion

        #region LoadData
        /// <summary>
        /// LoadData主函式.
        /// </summary>
        private void LoadData(string machinenum, string SelectDate)
        {
            // Declared outside try so finally can close and dispose whatever was created before a
            // failure.
            System.Data.OleDb.OleDbConnection objConn = null;
            System.Data.OleDb.OleDbDataAdapter da = null;

            try
            {
                //建立Access物件
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;Jet OLEDB:Database Password=";
                objConn = new System.Data.OleDb.OleDbConnection(strConn);
                objConn.Open();
                //SQL
                string strSql = @"select Format(date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [InputVoltage] as [Input Voltage] , [OutputVoltage] as [Output Voltage], [Load] , [Frequency] , [BatteryCapacious] as [Battery Capacious], [Temperature] from " + machinenum + " where Format(date, 'yyyy/mm/dd') ='" + SelectDate + "' Order by  [date]";
                da = new System.Data.OleDb.OleDbDataAdapter(strSql, objConn);

                ds = new DataSet();
                // Fills a table named after the machine, so the next line can look it up by the
                // same name.
                da.Fill(ds, machinenum);
                dataGridView1.DataSource = ds.Tables[machinenum];
                // If the grid has no row at all, this throws and the catch shows the no-data
                // message instead of the finish message.
                dataGridView1.Rows[0].Selected = true;
                // Widths are in pixels and total 605, inside the 669-pixel grid.
                dataGridView1.Columns[0].Width = 125;
                dataGridView1.Columns[1].Width = 90;
                dataGridView1.Columns[2].Width = 90;
                dataGridView1.Columns[3].Width = 70;
                dataGridView1.Columns[4].Width = 80;
                dataGridView1.Columns[5].Width = 80;
                dataGridView1.Columns[6].Width = 70;
                dataGridView1.Columns[0].HeaderText = Form1.words[148];
                dataGridView1.Columns[1].HeaderText = Form1.words[49];
                dataGridView1.Columns[2].HeaderText = Form1.words[50];
                dataGridView1.Columns[3].HeaderText = Form1.words[54];
                dataGridView1.Columns[4].HeaderText = Form1.words[51];
                dataGridView1.Columns[5].HeaderText = Form1.words[53];
                dataGridView1.Columns[6].HeaderText = Form1.words[52];

                //use case 顯示finish
                System.Windows.Forms.MessageBox.Show(Form1.words[114] + "!");
            }
            catch
            {
                //use case沒有資料，In Database can not find any information !
                System.Windows.Forms.MessageBox.Show(Form1.words[120] + "!",Form1.words[119]);
            }
            finally
            {
                //關閉物件
                if (objConn != null)
                    objConn.Close();
                if (da != null)
                    da.Dispose();
                if (ds != null)
                    ds.Dispose();
                // Re-enables OK even after a failure; button20_Click re-enables the other buttons
                // after this returns.
                button20.Enabled = true;
            }
        }
        #endregion

        #region Button按鈕

        /// <summary>
        /// button20_Click主函式.
        /// </summary>
        /// 
        void button20_Click(object sender, System.EventArgs e)
        {
            // Buttons stay disabled while the query runs, because the message boxes in LoadData
            // block inside this handler.
            button20.Enabled = false;
            button16.Enabled = false;
            button18.Enabled = false;
            button19.Enabled = false;
            //判斷選擇的機種
            if (comboBox12.SelectedIndex == 0)
            { machinenum = "Machine0"; }
            // An index outside 0 to 3 leaves machinenum at its previous value, so the last queried
            // table is used again.
            if (comboBox12.SelectedIndex == 1)
            { machinenum = "Machine1"; }
            if (comboBox12.SelectedIndex == 2)
            { machinenum = "Machine2"; }
            if (comboBox12.SelectedIndex == 3)
            { machinenum = "Machine3"; }
            //選擇時間
            string SelectDate = dateTimePicker1.Value.ToString("yyyy/MM/dd");


            // Passes the picker date, not the SelectDate field, so the field keeps the value from
            // Load.
            LoadData(machinenum, SelectDate);
            button20.Enabled = true;
            button16.Enabled = true;
            button18.Enabled = true;
            button19.Enabled = true;
        }

        /// <summary>
        /// button16_Click主函式.
        /// </summary>
        void button16_Click(object sender, System.EventArgs e)
        {
            //確認是否有安裝excel
            button20.Enabled = false;
            // Each exit path below re-enables these four buttons itself; on the OK path,
            // ExportData does so.
            button16.Enabled = false;
            button18.Enabled = false;
            button19.Enabled = false;
            bool flag = false;
            //判斷電腦內是否有插入excel.exe程序
            Microsoft.Win32.RegistryKey objRyKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("excel.application");

            // Excel counts as installed when the "excel.application" key exists under
            // HKEY_CLASSES_ROOT. The key is only opened to test it, then closed.
            if (objRyKey == null)
            {
                flag = false;
            }
            else
            {
                flag = true;
                objRyKey.Close();
            }
            if (flag)
            {
                //判斷DataGridView資料筆數
                if (dataGridView1.RowCount > 1)
                {
                    // The default name is built from the picker date, for example
                    // 20240102DataLog.xls for a picker date of 2 January 2024.
                    string SaveName = dateTimePicker1.Value.ToString("yyyyMMdd") + "DataLog";
                    //選擇存取檔名位置
                    saveFileDialog1.Filter = "Excel files (*.xls)|*.xls";
                    saveFileDialog1.FilterIndex = 2;
                    saveFileDialog1.RestoreDirectory = true;
                    saveFileDialog1.FileName = SaveName + ".xls";
                    saveFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        //設定傳參數
                        datagrid = dataGridView1;
                        fileName = saveFileDialog1.FileName;
                        ExportData();
                    }
                    else
                    {
                        button20.Enabled = true;
                        button16.Enabled = true;
                        button18.Enabled = true;
                        button19.Enabled = true;
                    }
                }
                else
                {
                    //use case 沒有資料可匯出，All information has been displayed!
                    System.Windows.Forms.MessageBox.Show(Form1.words[118] + "!", Form1.words[119]);
                    button20.Enabled = true;
                    button16.Enabled = true;
                    button18.Enabled = true;
                    button19.Enabled = true;
                }
            }
            else
            {
                //use case系統提示一定要先裝Excel才能匯出
                System.Windows.Forms.MessageBox.Show(Form1.words[190]);
                button20.Enabled = true;
                button16.Enabled = true;
                button18.Enabled = true;
                button19.Enabled = true;
            }
        }
        /// <summary>
        /// ExportData主函式.
        /// </summary>
        private void ExportData()
        {
            //判斷檔名是否為Excel格式
            string str = fileName.Substring(fileName.LastIndexOf(".") + 1);
            if (str.Equals("xls", StringComparison.CurrentCultureIgnoreCase))
            {
                //啟動Excel時
                Microsoft.Office.Interop.Excel.Application objapplication =
                    new Microsoft.Office.Interop.Excel.ApplicationClass();
                //檢查系統中是否存在指定excel對象
                if (objapplication == null)
                {
                    //use case系統提示一定要先裝Excel才能匯出
                    System.Windows.Forms.MessageBox.Show(Form1.words[115]);
                    return;
                }

                try
                {
                    //關閉警告訊息
                    objapplication.DisplayAlerts = false;
                    //Excel 增加工作簿
                    objapplication.Workbooks.Add(true);
                    //物件不可見
                    objapplication.Visible = false;
                    //A1合併儲存格
                    Microsoft.Office.Interop.Excel.Range ran =
                    objapplication.get_Range("A1", "D1");
                    // Rows 1 and 2 are merged across A to D to hold the machine and date titles.
                    ran.MergeCells = true;
                    ran.HorizontalAlignment = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    ran.Font.FontStyle = "粗斜體";

                    //A2合併儲存格
                    Microsoft.Office.Interop.Excel.Range ran2 =
                        objapplication.get_Range("A2", "D2");
                    ran2.MergeCells = true;
                    ran2.HorizontalAlignment = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    ran2.Font.FontStyle = "粗斜體";

                    //TextBox抬頭列的底色
                    Microsoft.Office.Interop.Excel.Range range =
                        objapplication.get_Range("A3", "F3");
                    // Row 3 holds the column headers; the fill covers A to F even though the grid
                    // has seven columns.
                    range.Interior.ColorIndex = 36;

                    //第一欄設定日期時間格式
                    Microsoft.Office.Interop.Excel.Range columns =
                        objapplication.get_Range("A1", "A1").EntireColumn;
                    // Column A gets a date-time format so the time strings from column 0 show as
                    // timestamps.
                    columns.NumberFormatLocal = "yyyy/m/d h:mm:ss";

                    //TextBox機器類別資訊
                    objapplication.Cells[1, 1] = label65.Text + comboBox12.Text;
                    ran.HorizontalAlignment = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    //TextBox匯出Log日期
                    objapplication.Cells[2, 1] = label54.Text + dateTimePicker1.Value.ToString("yyyy/MM/dd");
                    ran2.HorizontalAlignment = Microsoft.Office.Interop.Excel.Constants.xlCenter;

                    //寫表頭DataGridView資料表欄位名稱
                    for (int i = 0; i < datagrid.Columns.Count; i++)
                    {
                        objapplication.Cells[3, i + 1] = datagrid.Columns[i].HeaderText;
                    }

                    //寫內容匯出表格
                    int temp = datagrid.Rows.Count / 100;
                    // Stops one short of the grid's row count to skip the trailing new-record row.
                    // Grid row i goes to sheet row i+4, below the titles and headers.
                    for (int i = 0; i < datagrid.Rows.Count - 1; i++)
                    {
                        for (int column = 0; column < datagrid.Columns.Count; column++)
                        {
                            if (column == 0)//時間欄位直接寫入
                            {
                                objapplication.Cells[i + 4, column + 1] = datagrid[column, i].Value;
                            }
                            else
                            {
                                // Numeric columns are converted to double and written as text. For
                                // example, 230.46 with "####.#" gives "230.5".
                                double result = Convert.ToDouble(datagrid[column, i].Value);
                                // Zero is written as "0" because the all-# format gives an empty
                                // string for zero.
                                if (result == 0.0)
                                {
                                    objapplication.Cells[i + 4, column + 1] = "0";
                                }
                                else
                                {
                                    objapplication.Cells[i + 4, column + 1] = result.ToString("####.#");
                                }
                            }
                        }

                        if (temp != 0)
                        {
                            if (i % temp == 0)
                            {
                                int percent = i / temp;
                                // Caps the value at 100, the progress bar's default maximum, since
                                // i/temp can pass 100; with 250 rows, i=248 gives 124.
                                if (percent < 100)
                                {
                                    progressBar1.Value = i / temp;
                                }
                                else
                                {
                                    progressBar1.Value = 100;
                                }
                            }
                        }
                        else
                        {
                            progressBar1.Value = 100;
                        }
                    }

                    
                    //excel表格寬度自動符合
                    objapplication.Cells.EntireColumn.AutoFit();
                    //儲存excel檔
                    objapplication.Workbooks[1].SaveCopyAs(fileName);
                    //use case問你需要開啟Excel檔檢查嗎？
                    System.Windows.Forms.MessageBox.Show(Form1.words[116] + "! \n" + Form1.words[117] + ":" + fileName);
                }
                catch (Exception ex)
                {
                    // Any interop or conversion error is shown with its own text; the partly
                    // written workbook is not saved.
                    System.Windows.Forms.MessageBox.Show(ex.Message, Form1.words[119]);
                }
                finally
                {
                    // Quits Excel and re-enables the buttons on success and on failure alike.
                    objapplication.Quit();
                    button20.Enabled = true;
                    button16.Enabled = true;
                    button18.Enabled = true;
                    button19.Enabled = true;
                }

                //強制關閉所有釋放閒置空間的物件
                GC.Collect();
            }
            else
            {
                // A non-xls name skips the export but still restores the buttons disabled by
                // button16_Click.
                button20.Enabled = true;
                button16.Enabled = true;
                button18.Enabled = true;
                button19.Enabled = true;
            }
        }

        #endregion



        /// <summary>
        /// dataGridView1_CellClick主函式.
        /// </summary>
        void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for header clicks, so those are ignored.
            if (dataGridView1.Rows.Count > 0 && e.RowIndex > -1)
            {
                //選擇該列
                dataGridView1.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Selects the first row. CurrentCell is only moved when row 0 holds data, not when it is
        /// the empty new-record row. With no rows at all, Rows[0] throws.
        /// </summary>
        void button18_Click(object sender, EventArgs e)
        {
            //第0列
            dataGridView1.Rows[0].Selected = true;
            //當前單元格
            dataGridView1.CurrentCell = dataGridView1.Rows[0].IsNewRow ? null : dataGridView1.Rows[0].Cells[0];
        }

        /// <summary>
        /// Last data row sits just above the trailing new-record row, hence index-2; with 5 rows,
        /// row 3 is chosen.
        /// </summary>
        void button19_Click(object sender, EventArgs e)
        {
            //嘗試選擇在最後一筆資料
            try
            {
                // With fewer than two rows, index-2 is negative, the indexer throws, and the catch
                // falls back to row 0.
                int index = dataGridView1.RowCount;
                dataGridView1.Rows[index - 2].Selected = true;
                dataGridView1.CurrentCell = dataGridView1.Rows[index - 2].Cells[0];
            }
            //選擇在第0筆資料
            catch
            {
                dataGridView1.Rows[0].Selected = true;
                dataGridView1.CurrentCell = dataGridView1.Rows[0].IsNewRow ? null : dataGridView1.Rows[0].Cells[0];
            }
        }
    }
}
