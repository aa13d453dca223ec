/*
 * Keeps the list of timed events in the Schedule table of the Data.mdb Access database in the
 * program's startup folder, shows it in dataGridView1, and lets the user add, change or delete
 * entries. Schedule_Load stores the opening time and calls DefaultSet, which sets fonts and
 * captions, fills the combo boxes and calls LoadData to bind the table. NextStartSchedule then
 * scans the bound rows for the nearest future entry and shows its first-column value in label12.
 * The add and modify handlers check the start time and the chosen event type, and encode the type
 * as an event code such as T, TL, S05 or S05R0055. They refuse a start time another row already
 * uses, write with positional OleDb parameters, send "Schedule Change" through the NetClient given
 * to usenet, and reload the grid through dataAddRefresh; the delete handler removes the selected
 * row by its first-column number in the same way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml.XPath;
using System.Data;
using System.Drawing;
using Excel=Microsoft.Office.Interop.Excel;
using System.ServiceProcess;

namespace UserInterface
{
    public partial class Schedule : Form
    {
        /// <summary>
        /// Start time as "HH:mm" taken when the form loads, for example "14:07". Every start-time
        /// check in the add and modify handlers writes it back into textBox1 when the user's entry
        /// is rejected, so the box returns to a valid value instead of being left blank.
        /// </summary>
        private string OpenFormTime;
        /// <summary>
        /// Client that receives the "Schedule Change" message after each insert, update or delete.
        /// It stays null until usenet is called. With it null, the send throws inside the handler's
        /// try block after the database write has already run, so the user sees the words[120]
        /// error message although the row was changed.
        /// </summary>
        NetClient mynet;
        public Schedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load order matters here: DefaultSet fills the grid through LoadData, and
        /// NextStartSchedule reads the rows that are already in the grid, so the two calls below
        /// must stay in this order.
        /// </summary>
        private void Schedule_Load(object sender, EventArgs e)
        {

            // The same value is shown as the initial start time, so the form opens with the
            // current minute already filled in.
            this.OpenFormTime = System.DateTime.Now.ToString("HH:mm");
            textBox1.Text = this.OpenFormTime;

            DefaultSet();
            NextStartSchedule();
        }

        /// <summary>
        /// Receives the network client as an object and casts it, so an argument of any other type
        /// throws InvalidCastException here. It must be called before the add, modify or delete
        /// buttons can report a change without showing the error message.
        /// </summary>
        public void usenet(object o)
        {
            this.mynet = (NetClient)o;
        }

        /// <summary>
        /// Reapplies fonts to the labels, combo boxes, buttons and grid headers from
        /// GeneralForm.LanguageInd. When changLan is true it also reloads every caption from
        /// Form1.words and refills the two choice lists. The machine list in comboBox17 is not
        /// refilled; its selection is only reset to the first entry.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            // Index 11 selects Arial at 9 points, index 12 selects the 新細明體 face at 12 points, and
            // any other index uses 新細明體 at 9 points. DefaultSet repeats the same three-way choice,
            // so both places must change together.
            if (GeneralForm.LanguageInd == 11)
            {
                label67.Font = new Font("Arial", 9, FontStyle.Regular);
                label54.Font = new Font("Arial", 9, FontStyle.Regular);
                label1.Font = new Font("Arial", 9, FontStyle.Regular);
                label2.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox1.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label4.Font = new Font("Arial", 9, FontStyle.Regular);
                label7.Font = new Font("Arial", 9, FontStyle.Regular);
                label9.Font = new Font("Arial", 9, FontStyle.Regular);
                label11.Font = new Font("Arial", 9, FontStyle.Regular);
                label10.Font = new Font("Arial", 9, FontStyle.Regular);
                label8.Font = new Font("Arial", 9, FontStyle.Regular);
                comboBox2.Font = new Font("Arial", 9, FontStyle.Regular);
                comboBox3.Font = new Font("Arial", 9, FontStyle.Regular);
                button1.Font = new Font("Arial", 9, FontStyle.Regular);
                button2.Font = new Font("Arial", 9, FontStyle.Regular);
                button3.Font = new Font("Arial", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label67.Font = new Font("新細明體", 12, FontStyle.Regular);
                label54.Font = new Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox1.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label4.Font = new Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new Font("新細明體", 12, FontStyle.Regular);
                comboBox2.Font = new Font("新細明體", 12, FontStyle.Regular);
                comboBox3.Font = new Font("新細明體", 12, FontStyle.Regular);
                button1.Font = new Font("新細明體", 12, FontStyle.Regular);
                button2.Font = new Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new Font("新細明體", 12, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else           
            {
                label67.Font = new Font("新細明體", 9, FontStyle.Regular);
                label54.Font = new Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox1.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label4.Font = new Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new Font("新細明體", 9, FontStyle.Regular);
                comboBox2.Font = new Font("新細明體", 9, FontStyle.Regular);
                comboBox3.Font = new Font("新細明體", 9, FontStyle.Regular);
                button1.Font = new Font("新細明體", 9, FontStyle.Regular);
                button2.Font = new Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new Font("新細明體", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, FontStyle.Regular);
            }

            // The lists are cleared before the items are added again, so calling this method
            // several times does not stack duplicate entries. The add and modify handlers rely on
            // the position of each entry, so the order of the Add calls must not change.
            if (changLan == true)
            {
                label67.Text = Form1.words[65] + ":";
                label54.Text = Form1.words[96] + ":";
                label1.Text = Form1.words[148] + ":";
                label2.Text = Form1.words[126] + ":";
                groupBox1.Text = Form1.words[127];
                label3.Text = Form1.words[128];
                label4.Text = Form1.words[129];
                label7.Text = Form1.words[130];
                label9.Text = Form1.words[131] + ".";
                label11.Text = Form1.words[130];
                label10.Text = Form1.words[131] + ",";
                label8.Text = Form1.words[132];
                comboBox2.Items.Clear();
                comboBox2.Items.Add(Form1.words[181]);
                comboBox2.Items.Add(Form1.words[182]);
                comboBox2.Items.Add(Form1.words[183]);
                comboBox2.Items.Add(Form1.words[184]);
                comboBox3.Items.Clear();
                comboBox3.Items.Add(Form1.words[133]);
                comboBox3.Items.Add(Form1.words[134]);
                comboBox3.Items.Add(Form1.words[135]);
                comboBox3.Items.Add(Form1.words[136]);
                comboBox3.Items.Add(Form1.words[137]);
                comboBox3.Items.Add(Form1.words[138]);
                comboBox3.Items.Add(Form1.words[139]);
                button1.Text = Form1.words[140];
                button2.Text = Form1.words[141];
                button3.Text = Form1.words[142];
                // Header captions for grid columns 0 to 6 are set by index, the same mapping
                // LoadData uses; columns 7 and 8 are hidden and have no caption.
                dataGridView1.Columns[0].HeaderText = Form1.words[143];
                dataGridView1.Columns[1].HeaderText = Form1.words[144];
                dataGridView1.Columns[2].HeaderText = Form1.words[145];
                dataGridView1.Columns[3].HeaderText = Form1.words[146];
                dataGridView1.Columns[4].HeaderText = Form1.words[96];
                dataGridView1.Columns[5].HeaderText = Form1.words[147];
                dataGridView1.Columns[6].HeaderText = Form1.words[148];
                // Resetting all three selections after the refill is required, because Items.Clear
                // drops the previous selection and the handlers read SelectedItem and
                // SelectedIndex without checking for -1.
                comboBox17.SelectedIndex = 0;
                comboBox2.SelectedIndex = 0;
                comboBox3.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Initial setup run once from Schedule_Load. Unlike ChangeLanguage, it adds combo items
        /// without clearing them first, so a second call would duplicate every entry. It also sets
        /// up the date picker, binds the grid, fills the machine list and selects the first entry
        /// in each combo box.
        /// </summary>
        private void DefaultSet()
        {



            if (GeneralForm.LanguageInd == 11)
            {
                label67.Font = new Font("Arial", 9, FontStyle.Regular);
                label54.Font = new Font("Arial", 9, FontStyle.Regular);
                label1.Font = new Font("Arial", 9, FontStyle.Regular);
                label2.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox1.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label4.Font = new Font("Arial", 9, FontStyle.Regular);
                label7.Font = new Font("Arial", 9, FontStyle.Regular);
                label9.Font = new Font("Arial", 9, FontStyle.Regular);
                label11.Font = new Font("Arial", 9, FontStyle.Regular);
                label10.Font = new Font("Arial", 9, FontStyle.Regular);
                label8.Font = new Font("Arial", 9, FontStyle.Regular);
                comboBox2.Font = new Font("Arial", 9, FontStyle.Regular);
                comboBox3.Font = new Font("Arial", 9, FontStyle.Regular);
                button1.Font = new Font("Arial", 9, FontStyle.Regular);
                button2.Font = new Font("Arial", 9, FontStyle.Regular);
                button3.Font = new Font("Arial", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label67.Font = new Font("新細明體", 12, FontStyle.Regular);
                label54.Font = new Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox1.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label4.Font = new Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new Font("新細明體", 12, FontStyle.Regular);
                comboBox2.Font = new Font("新細明體", 12, FontStyle.Regular);
                comboBox3.Font = new Font("新細明體", 12, FontStyle.Regular);
                button1.Font = new Font("新細明體", 12, FontStyle.Regular);
                button2.Font = new Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new Font("新細明體", 12, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label67.Font = new Font("新細明體", 9, FontStyle.Regular);
                label54.Font = new Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox1.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label4.Font = new Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new Font("新細明體", 9, FontStyle.Regular);
                comboBox2.Font = new Font("新細明體", 9, FontStyle.Regular);
                comboBox3.Font = new Font("新細明體", 9, FontStyle.Regular);
                button1.Font = new Font("新細明體", 9, FontStyle.Regular);
                button2.Font = new Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new Font("新細明體", 9, FontStyle.Regular);
                dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            // Label captions are fixed Form1.words entries. Some of them, such as label9, label10
            // and label11, are later joined into the stored event name, so the name saved in the
            // database is in the language that was active when the row was written.
            label67.Text = Form1.words[65] + ":";
            label54.Text = Form1.words[96] + ":";
            label1.Text = Form1.words[148] + ":";
            label2.Text = Form1.words[126] + ":";
            groupBox1.Text = Form1.words[127];
            label3.Text = Form1.words[128];
            label4.Text = Form1.words[129];
            label7.Text = Form1.words[130];
            label9.Text = Form1.words[131] + ".";
            label11.Text = Form1.words[130];
            label10.Text = Form1.words[131] + ",";
            label8.Text = Form1.words[132];
            // Repeat choices. Index 0 is treated as a one-time event and stored as "NO". Any other
            // index stores the item's displayed text, and NextStartSchedule only recognises rows
            // whose stored text is exactly "Everyday" or "Week".
            comboBox2.Items.Add(Form1.words[181]);
            comboBox2.Items.Add(Form1.words[182]);
            comboBox2.Items.Add(Form1.words[183]);
            comboBox2.Items.Add(Form1.words[184]);
            // Seven span choices for the run-until-time event type. Index 0 means the end time
            // falls on the same day as the start. Indexes 1 to 6 move the end time that many days
            // later, as computed in the click handlers.
            comboBox3.Items.Add(Form1.words[133]);
            comboBox3.Items.Add(Form1.words[134]);
            comboBox3.Items.Add(Form1.words[135]);
            comboBox3.Items.Add(Form1.words[136]);
            comboBox3.Items.Add(Form1.words[137]);
            comboBox3.Items.Add(Form1.words[138]);
            comboBox3.Items.Add(Form1.words[139]);
            button1.Text = Form1.words[140];
            button2.Text = Form1.words[141];
            button3.Text = Form1.words[142];
            // The picker shows the date with its weekday name. The handlers read only its Value,
            // which supplies the stored date, the stored weekday and the day used for the one-time
            // checks.
            dateTimePicker1.Format = DateTimePickerFormat.Custom;
            dateTimePicker1.CustomFormat = "yyyy/MM/dd dddd";
            dateTimePicker1.Value = System.DateTime.Now;
            // Binding happens before the machine list is filled. A load failure inside LoadData is
            // shown as a message and does not stop the rest of this setup.
            LoadData();


            //備電機數量
            //MachineCount為要顯示的備電機臺數
            if (Form1.MachineCount == "1")
            {
                comboBox17.Items.Add(Form1.MachineName[0]);                
            }
            else if (Form1.MachineCount == "2")
            {
                comboBox17.Items.Add(Form1.MachineName[0]);
                comboBox17.Items.Add(Form1.MachineName[1]);
            }
            else if (Form1.MachineCount == "3")
            {
                comboBox17.Items.Add(Form1.MachineName[0]);
                comboBox17.Items.Add(Form1.MachineName[1]);
                comboBox17.Items.Add(Form1.MachineName[2]);
            }
            else if (Form1.MachineCount == "4")
            {
                comboBox17.Items.Add(Form1.MachineName[0]);
                comboBox17.Items.Add(Form1.MachineName[1]);
                comboBox17.Items.Add(Form1.MachineName[2]);
                comboBox17.Items.Add(Form1.MachineName[3]);
            }
            comboBox17.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;
            comboBox3.SelectedIndex = 0;
            
        }
        /// <summary>
        /// Opens Data.mdb through the Jet 4.0 OLE DB provider, reads the whole Schedule table into
        /// a new DataSet and binds that table to dataGridView1. It then sets column widths, hides
        /// columns 7 and 8, selects the first row and sets the captions. The code assumes the table
        /// has at least nine columns and at least one row; any failure along the way, including an
        /// index out of range, is caught and reported with the words[120] message.
        /// </summary>
        private void LoadData()
        {
            OleDbConnection objConn1 = null;
            OleDbDataAdapter objAdapter1 = null;
            DataSet myDataSet1 = null;
            try
            {
                string conStr;
                // The database path is built from Application.StartupPath, so the file must sit
                // beside the executable. The add, modify and delete handlers build the same
                // string.
                conStr = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                objConn1 = new OleDbConnection(conStr);
                objConn1.Open();
                string strCmd1 = "select * from Schedule";
                objAdapter1 = new OleDbDataAdapter(strCmd1, objConn1);
                myDataSet1 = new DataSet();
                // Fill loads every row into a table named "Schedule". The grid is bound to that
                // table by name, so the name here and the lookup on the next line must match.
                objAdapter1.Fill(myDataSet1, "Schedule");
                dataGridView1.DataSource = myDataSet1.Tables["Schedule"];
                // Widths and captions are set by column position, not by name, so they depend on
                // the column order that "select *" returns from the table.
                dataGridView1.Columns[0].Width = 60;
                dataGridView1.Columns[1].Width = 70;
                dataGridView1.Columns[2].Width = 65;
                dataGridView1.Columns[3].Width = 163;
                dataGridView1.Columns[4].Width = 90;
                dataGridView1.Columns[5].Width = 70;
                dataGridView1.Columns[6].Width = 60;
                // Columns 7 and 8 are loaded but hidden. NextStartSchedule still copies them,
                // because it reads every column of the grid.
                dataGridView1.Columns[7].Visible = false;
                dataGridView1.Columns[8].Visible = false;
                // If the grid has no row at index 0 this throws ArgumentOutOfRangeException, which
                // the catch below reports as the same load error.
                dataGridView1.Rows[0].Selected = true;
                dataGridView1.Columns[0].HeaderText = Form1.words[143];
                dataGridView1.Columns[1].HeaderText = Form1.words[144];
                dataGridView1.Columns[2].HeaderText = Form1.words[145];
                dataGridView1.Columns[3].HeaderText = Form1.words[146];
                dataGridView1.Columns[4].HeaderText = Form1.words[96];
                dataGridView1.Columns[5].HeaderText = Form1.words[147];
                dataGridView1.Columns[6].HeaderText = Form1.words[148];
            }
            catch
            {
                // Any failure in opening, reading or laying out the grid ends here with one
                // generic message. Column settings already applied before the failure stay in
                // place.
                MessageBox.Show(Form1.words[120]+"!");
            }
            finally
            {
                // Each object is checked for null because the failure may have happened before it
                // was created. Closing the connection does not unbind the grid, which keeps
                // showing the filled table.
                if (objConn1 != null) objConn1.Close();
                if (objAdapter1 != null) objAdapter1.Dispose();
                if (myDataSet1 != null) myDataSet1.Dispose();
            }
        }
        /// <summary>
        /// Add handler. It checks the start time, builds the event name and event code from the
        /// selected radio button, rejects a start time another row already has, inserts the row,
        /// notifies the client and reloads the grid. Every rejected input shows a message and
        /// returns before the database is touched.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) //add event
        {
            string TimeMin = "";
            string TimeSec = "";
            bool YN=false;
            bool Yn = false;
            bool OK = false;

            OleDbConnection objConn = null;
            OleDbDataAdapter objAdapter = null;
            DataSet myDataSet = null;

            String EventName = "";
            string code = "";
            //檢查時間是否合理---------------------------------
            try
            {
                // The start time must look like "H:M". A text with no colon gives one part and is
                // rejected below. Non-numeric parts make Convert.ToInt16 throw, which the catch
                // turns into the same range message.
                string[] temptime=textBox1.Text.Split(':');

                if (temptime.Length > 1)
                {
                    //------------避免有問題
                    if (Convert.ToInt16(temptime[0]) > 23 || Convert.ToInt16(temptime[0]) < 0 || Convert.ToInt16(temptime[1]) > 59 || Convert.ToInt16(temptime[1]) < 0)
                    {
                        textBox1.Text = this.OpenFormTime;
                        MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                        textBox1.Focus();
                        return;
                    }
                    //-------------------實際判斷
                    if (comboBox2.SelectedIndex == 0)
                    {
                        System.DateTime dtm_nowtime = System.DateTime.Now;
                        // ToShortDateString and Convert.ToDateTime both use the current culture,
                        // so the joined text parses back into the same date.
                        string str_getdatetime = dateTimePicker1.Value.ToShortDateString() + " " + textBox1.Text;
                        System.DateTime dtm_getdatetime = System.Convert.ToDateTime(str_getdatetime);
                        if (dtm_nowtime > dtm_getdatetime)
                        {
                            MessageBox.Show(Form1.words[170] + ":" + System.Convert.ToString(dtm_getdatetime) + " " + Form1.words[171] + " !");
                            textBox1.Text = this.OpenFormTime;
                            textBox1.Focus();
                            return;
                        }
                        else 
                        { 
                            YN = true;
                        }
                    }
                    else
                    {
                        YN = true;
                    }
                }
                else
                {
                    textBox1.Text = this.OpenFormTime;
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox1.Focus();
                    return;
                }
            }
            catch
            {
                // This catch covers parse failures from both Convert.ToInt16 and
                // Convert.ToDateTime in the block above, and answers all of them with the
                // 00:00~23:59 range message.
                textBox1.Text = this.OpenFormTime;
                MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                textBox1.Focus();
                return;
            }
            //------------------------------
            if (radioButton1.Checked)  //測試10秒
            {
                EventName = label3.Text;
                // Event code "T" is stored in the EventCode column. The 10-second test type needs
                // no other parameter, so its code has no digits.
                code = "T";
                Yn = true;
            }
            else if (radioButton2.Checked)  //測試至電池低電
            {
                // Event code "TL" marks the test that runs until the battery is low. Like "T", it
                // has no numeric part.
                EventName = label4.Text;
                code = "TL";
                Yn = true;
            }
            else if (radioButton4.Checked)  //指定分鐘後關機
            {
                // Shut down after a number of minutes. textBox3 accepts only digits through its
                // KeyPress filter, but an empty box still makes Convert.ToInt16 throw, which the
                // catch reports as the 1~10 range message.
                try
                {
                    int testshuttime;
                    testshuttime = System.Convert.ToInt16(textBox3.Text);
                    //例外處理
                    if (testshuttime > 0 && testshuttime < 11)
                    {
                        if (testshuttime == 10)
                        {
                            TimeMin = testshuttime.ToString("##");
                        }
                        else
                        {
                            TimeMin = testshuttime.ToString("0#");
                        }
                        code = "S" + TimeMin;
                        // The event name joins label7, the minutes without leading zero and
                        // label9, so it is stored in the language that is active now.
                        EventName = label7.Text + " " + testshuttime.ToString("##") + " " + label9.Text;
                        Yn = true;
                    }
                    else
                    {
                        MessageBox.Show(Form1.words[124] + " 1~10");
                        textBox3.Text = "";
                        textBox3.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show(Form1.words[124] + " 1~10");
                    textBox3.Text = "";
                    textBox3.Focus();
                    return;
                }
            }
            else if (radioButton5.Checked)  //測試至指定時間
            {
                bool YN1 = false;
                bool YN2 = false;
                // sectime stays zero everywhere in this branch, so adding it to the start time
                // leaves the start time unchanged.
                TimeSpan sectime = TimeSpan.Zero;
                //------------------要執行時間的檢查
                try
                {
                    int testshuttime;
                    // Same 1 to 10 minute rule and two-digit form as the shutdown type. YN1 marks
                    // that this half of the check passed.
                    testshuttime = System.Convert.ToInt16(textBox4.Text);
                    //例外處理--------------------                
                    if (testshuttime > 0 && testshuttime < 11)
                    {
                        if (testshuttime == 10)
                        {
                            TimeMin = testshuttime.ToString("##");
                        }
                        else
                        {
                            TimeMin = testshuttime.ToString("0#");
                        }
                        YN1 = true;
                    }
                    else
                    {
                        MessageBox.Show(Form1.words[124] + " 1~10");
                        textBox4.Text = "";
                        YN1 = false;
                        textBox4.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show(Form1.words[124] + " 1~10");
                    textBox4.Text = "";
                    YN1 = false;
                    textBox4.Focus();
                    return;
                }

                //---------------------------結束時間的檢查
                string[] temptime = textBox5.Text.Split(':');
                if(temptime.Length <2)
                {
                    textBox5.Text = "00:00";
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox5.Focus();
                    return;
                }
                //------------------------------------


                try
                {
                    System.DateTime dtm_endtime;
                    // A one-time event puts both times on the picked date. For a repeating event
                    // the prefix is empty, and Convert.ToDateTime then puts a time-only text on
                    // today's date, so both times fall on the current day.
                    string str_getdate = comboBox2.SelectedIndex == 0 ? dateTimePicker1.Value.ToShortDateString() + " " : "";//單次事件用所選的日期
                    dtm_endtime = System.Convert.ToDateTime(str_getdate + textBox5.Text);
                    
                    System.DateTime dtm_nowtime = System.DateTime.Now;
                    // Span index 0 means the end time falls on the same day as the start. Both
                    // moments must still be in the future, so for a repeating event a start
                    // earlier than the current time of day is refused here too.
                    if (comboBox3.SelectedIndex == 0)
                    {
                        System.DateTime dtm_starttime = System.Convert.ToDateTime(str_getdate + textBox1.Text);
                        //原本若是同一天的話直接用的這段 Start
                        if (dtm_nowtime > dtm_starttime || dtm_nowtime > dtm_endtime)
                        {
                            // The start time is reported first. If both times have passed, only
                            // the start-time message appears and only textBox1 is reset.
                            if (dtm_nowtime > dtm_starttime)
                            {
                                textBox1.Text = this.OpenFormTime;
                                MessageBox.Show(Form1.words[170] + ":" + System.Convert.ToString(dtm_starttime) + " " + Form1.words[171] + " !");
                                textBox1.Focus();
                                return;
                            }
                            else if (dtm_nowtime > dtm_endtime)
                            {
                                MessageBox.Show(Form1.words[169] + ":" + System.Convert.ToString(dtm_endtime) + " " + Form1.words[171] + " !");
                                textBox5.Text = "00:00";
                                textBox5.Focus();
                                return;
                            }
                            YN2 = false;
                        }
                            //原本若是同一天的話直接用的這段 End
                        else
                        {
                            //如果今天單位為分鐘
                            TimeSpan ts_minute = dtm_endtime - (dtm_starttime.AddMinutes(System.Convert.ToInt16(TimeMin)));
                            // Convert.ToInt16 rounds the double to the nearest whole minute. Any
                            // result below 1, including an end time before start plus delay, is
                            // refused. For example, start 10:00, delay 5 and end 10:05 give 0 and
                            // show the combined start, delay and end message.
                            if (System.Convert.ToInt16(ts_minute.TotalMinutes) < 1)
                            {
                                MessageBox.Show(Form1.words[170] + ":" + textBox1.Text + " " + Form1.words[172] + " " + textBox4.Text + " " + Form1.words[173] + " " + Form1.words[169] + " :" + textBox5.Text);

                                YN2 = false;
                                return;
                            }
                            else
                            {
                                int TimeSec_minute = System.Convert.ToInt16(ts_minute.TotalMinutes);
                                TimeSec = TimeSec_minute.ToString("0000");
                                YN2 = true;
                            }
                        }

                    }
                    else
                    {
                        //如果今天單位為天
                        if (comboBox3.SelectedIndex == 1)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(1);
                        }
                        if (comboBox3.SelectedIndex == 2)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(2);
                        }
                        if (comboBox3.SelectedIndex == 3)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(3);
                        }
                        if (comboBox3.SelectedIndex == 4)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(4);
                        }
                        if (comboBox3.SelectedIndex == 5)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(5);
                        }
                        if (comboBox3.SelectedIndex == 6)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(6);
                        }
                        // The start is the typed time on today's date. The difference is taken in
                        // minutes and the delay is subtracted. For example, start 10:00, end 09:00
                        // and index 1 give tomorrow 09:00 − today 10:00 = 1380 minutes, minus 5 =
                        // 1375, stored as "1375". An end later in the day gives more minutes:
                        // index 6 with end 23:59 and start 00:00 gives 10079 minutes, minus the
                        // delay, which is five digits.
                        System.DateTime dtm_starttime = System.Convert.ToDateTime(textBox1.Text).Add(sectime);
                        TimeSpan ts_minute = dtm_endtime - dtm_starttime;
                        int TimeSec_minute = System.Convert.ToInt16(ts_minute.TotalMinutes) - System.Convert.ToInt16(TimeMin);
                        TimeSec = TimeSec_minute.ToString("0000");
                        YN2 = true;

                    }
                }
                catch
                {
                    // Parse failures for either time in this branch end here. Only the end-time
                    // box is reset, even when the start text was the part that failed.
                    textBox5.Text = "00:00";
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox5.Focus();
                    return;
                }

                // The code is built only when both the delay and the end-time checks passed, for
                // example "S05R0055". TimeMin is used in the code before its leading zero is
                // removed for display.
                if (YN1 == true && YN2 == true)
                {
                    code = "S" + TimeMin + "R" + TimeSec;
                    // Display form of the delay: "05" becomes "5", and "10" keeps both digits. The
                    // event name then joins the localized labels, the selected span text and the
                    // end time as typed.
                    if (TimeMin.Substring(0, 1) == "0")
                    {
                        TimeMin = TimeMin.Substring(1, 1);
                    }
                    EventName = label11.Text + " " + TimeMin + " " + label10.Text + " " + label8.Text + " " + comboBox3.SelectedItem + " " + textBox5.Text;
                    Yn = true;
                }
            }

            // Saving needs both a valid start time (YN) and a valid event type (Yn). Only a
            // missing event type gets a message here; every start-time failure has already
            // returned with its own message.
            if (Yn != true || YN!=true)
            {
                if (Yn != true)
                {
                    MessageBox.Show(Form1.words[174]+ ".");
                }

            }
            else
            {
                OK = true;
            }


            if (OK == true)
            {
                //--------------------------------
                //加入進設定DB裡面
                string MachineName = comboBox17.SelectedItem.ToString();
                string EventTimes;
   
                // Repeat index 0 is stored as "NO", which NextStartSchedule treats as a one-time
                // entry. Other repeats store the displayed combo text.
                if (comboBox2.SelectedIndex == 0)
                { EventTimes = "NO"; }
                else
                { EventTimes = comboBox2.SelectedItem.ToString(); }

                // The date is stored as text. In a custom format the "/" is replaced by the
                // current culture's date separator. The weekday is stored as the English DayOfWeek
                // name, such as "Monday", which is the form NextStartSchedule looks up.
                string EventDate = dateTimePicker1.Value.ToString("yyyy/MM/dd");
                string EventWeek = dateTimePicker1.Value.DayOfWeek.ToString();

                // Parsing and reformatting normalises the typed time, so "9:5" is stored as
                // "09:05". That keeps the duplicate check and NextStartSchedule, which reads fixed
                // character positions, working on one shape.
                string EventTime = System.Convert.ToDateTime(textBox1.Text).ToString("HH:mm");
                string Note = "";
                //----------------------寫入資料----------------------------------
                string conStr;
                conStr = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                objConn = new OleDbConnection(conStr);
                objConn.Open();
                //判斷是否有相同的項目
                string check = "Select * from Schedule where [Time]=?";
                OleDbCommand objcmd = new OleDbCommand(check, objConn);
                objcmd.Parameters.AddWithValue("@Time", EventTime);
                OleDbDataReader objdr = objcmd.ExecuteReader();
                if (objdr.HasRows == false)
                {
                    try
                    {
                        string conStr2;
                        conStr2 = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                        // The connection used for the check is closed and a new one is opened
                        // before the insert runs.
                        objConn.Close();
                        objConn = new OleDbConnection(conStr2);
                        objConn.Open();
                        // OleDb binds ? placeholders in the order the parameters are added, not by
                        // their names. The eight AddWithValue calls below must therefore follow
                        // the column list exactly: Machine, Repeat, Event, Date, Week, Time, Note,
                        // EventCode.
                        string strCmd = "Insert Into Schedule ([Machine],[Repeat],[Event],[Date],[Week],[Time],[Note],[EventCode])";
                        strCmd = strCmd + " Values (?,?,?,?,?,?,?,?)";
                        objAdapter = new OleDbDataAdapter(strCmd, objConn);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Machine", MachineName);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Repeat", EventTimes);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Event", EventName);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Date", EventDate);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Week", EventWeek);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Time", EventTime);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Note", Note);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@EventCode", code);
                        myDataSet = new DataSet();
                        // Fill runs the INSERT as the adapter's select command. The statement
                        // returns no rows, so the DataSet stays empty and the new record is
                        // written as a side effect.
                        objAdapter.Fill(myDataSet, "Schedule");
                        // The notice is sent only after the insert has run. If it fails, the row
                        // stays in the database but the error message is shown anyway.
                        mynet.ClientSendCommand("Schedule Change");
                    }
                    catch
                    {
                        MessageBox.Show(Form1.words[120]+"!");
                    }
                    finally
                    {
                        // The grid is reloaded whether or not the insert succeeded, so it shows
                        // what the database now holds.
                        objConn.Close();
                        objAdapter.Dispose();
                        myDataSet.Dispose();
                        dataAddRefresh();

                    }
                }
                else
                {
                    // Duplicate start time: the connection is closed and the words[149] message is
                    // shown, and nothing is written.
                    objConn.Close();
                    MessageBox.Show(Form1.words[149]);
                }
            }

 

        }
        /// <summary>
        /// Clears the grid's data binding and rebinds it through LoadData, which adds and selects
        /// the refreshed rows. The loop sets DataSource to null until at most one row is left
        /// counted, matching the one-row adjustment NextStartSchedule makes to RowCount.
        /// </summary>
        private void dataAddRefresh()       
        {
            while (dataGridView1.Rows.Count - 1 > 0)
            {                
                dataGridView1.DataSource = null;
            }
            LoadData();
        }
        /// <summary>
        /// Finds the entry that will fire next. It copies the grid into a string array, works out
        /// the next occurrence of each row from the repeat value in column 2, and keeps the
        /// earliest future one. The first-column value of that row is shown in label12. dtmtemp
        /// holds the best time so far and strName holds its first-column value; DateTime.MinValue,
        /// whose year is 1, means no candidate has been found yet.
        /// </summary>
        private void NextStartSchedule()
        {
            string[,] ReadSchedule; 
            // The last grid row is left out of the count, and Math.Max keeps the size at zero for
            // an empty grid. With no rows the loop below never runs and label12 keeps its previous
            // text.
            int RowSize = Math.Max(dataGridView1.RowCount-1, 0);
            int ColmSize = dataGridView1.ColumnCount;
            DateTime DtmNow = DateTime.Now;
            DateTime dtmCood;
              DateTime dtmtemp = DateTime.MinValue;
            TimeSpan tsdif;
            string strName = null;

            ReadSchedule = new string[RowSize,ColmSize];
            for (int ii = 0; ii < RowSize; ii++)
            {
                for (int jj = 0; jj < ColmSize; jj++ )
                {
                    // The grid indexer takes the column first, then the row. Convert.ToString
                    // turns a null or DBNull cell into an empty string, so later Substring calls
                    // on column 6 throw for an empty cell, and this method has no catch.
                    ReadSchedule[ii, jj]=Convert.ToString(dataGridView1[jj, ii].Value);
                }
            }

            for (int ii = 0; ii < RowSize; ii++)
            {
                //如果重複為NO
                if (ReadSchedule[ii, 2] == "NO")
                {
                    DateTime dtmtemp2 = System.Convert.ToDateTime(ReadSchedule[ii, 4]);
                    dtmtemp2 = dtmtemp2.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                    dtmCood = dtmtemp2.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));
                    tsdif = dtmCood - DtmNow;
                    //離現在的差值需大於0
                    if (tsdif.TotalMinutes>0)
                    {
                        //初始判斷
                        if (dtmtemp.Year == 1)
                        {
                            dtmtemp = dtmCood;
                            strName = ReadSchedule[ii, 0];
                        }
                        else
                        {
                            // A later candidate replaces the best only if it is strictly earlier.
                            // When two rows fire at the same minute, the row that appears first in
                            // the grid is kept.
                            tsdif = dtmtemp - dtmCood;
                            //找最靠近但不為負值
                            if (tsdif.TotalMinutes > 0)
                            {
                                dtmtemp = dtmCood;
                                strName = ReadSchedule[ii, 0];
                            }
                        }
                    }
                    else
                    {
                        //當該次事件與現在時間差值小於等於 0 (且還沒找到下一個事件)
                        if (dtmtemp.Year == 1)
                            strName = "null";
                    }
                }
                //如果為每天的話須判斷是否超過
                else if (ReadSchedule[ii, 2] == "Everyday")
                {
                    dtmCood = System.DateTime.Now;
                    dtmCood = dtmCood.Date;
                    dtmCood = dtmCood.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                    dtmCood = dtmCood.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));
                    tsdif = dtmCood - DtmNow;
                    //如果該時間事件還沒過，則日期設為當天
                    if (tsdif.TotalMinutes > 0)
                    {
                        //初始判斷
                        if (dtmtemp.Year == 1)
                        {
                            dtmtemp = dtmCood;
                            strName = ReadSchedule[ii, 0];
                        }
                        else
                        {
                            tsdif = dtmtemp - dtmCood;
                            //找最靠近但不為負值
                            if (tsdif.TotalMinutes > 0)
                            {
                                dtmtemp = dtmCood;
                                strName = ReadSchedule[ii, 0];
                            }
                        }                        
                    }
                    //如果該時間事件已過，則日期設為明天
                    else
                    {
                        dtmCood = System.DateTime.Now;
                        dtmCood = dtmCood.Date;
                        dtmCood = dtmCood.AddDays(1);
                        dtmCood = dtmCood.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                        dtmCood = dtmCood.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));
                        if (dtmtemp.Year == 1)
                        {
                            dtmtemp = dtmCood;
                            strName = ReadSchedule[ii, 0];
                        }
                        else
                        {
                            tsdif = dtmtemp - dtmCood;
                            //找最靠近但不為負值
                            if (tsdif.TotalMinutes > 0)
                            {
                                dtmtemp = dtmCood;
                                strName = ReadSchedule[ii, 0];
                            }
                        }
                    }
                }
                //如果為每週
                else if (ReadSchedule[ii, 2] == "Week")
                {
                    string[] Week = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
                    int intstdweek = 0;
                    //紀錄目標事件為當週第幾天
                    for (int jj = 0; jj < 7; jj++)
                    {
                        if(Week[jj] == ReadSchedule[ii, 5])
                        {
                            intstdweek = jj;
                            break;
                        }
                    }
                    //比較現在點為當週第幾天
                    dtmCood = System.DateTime.Now;
                    // DayOfWeek converts to 0 for Sunday through 6 for Saturday, the same
                    // numbering as the Week array above.
                    int intnowweek = Convert.ToInt16(dtmCood.DayOfWeek);
                    //如果現在比目標為當無則 
                    if (intnowweek <= intstdweek)
                    {
                        //計算相差天數
                        int intday = intstdweek - intnowweek;
                        //設定日期為當週初日 + 相差天數(用來決定事件在這週中的日期)
                        dtmCood = System.DateTime.Now;
                        dtmCood = dtmCood.Date;
                        dtmCood =dtmCood.AddDays(Convert.ToDouble(intday));
                        //設定時間
                        dtmCood = dtmCood.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                        dtmCood = dtmCood.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));
                        if (dtmtemp.Year == 1)
                        {
                            dtmtemp = dtmCood;
                            strName = ReadSchedule[ii, 0];
                        }
                        else
                        {
                            tsdif = dtmtemp - dtmCood;
                            //找最靠近但不為負值
                            if (tsdif.TotalMinutes > 0)
                            {
                                dtmtemp = dtmCood;
                                strName = ReadSchedule[ii, 0];
                            }
                        }
                    }
                    else
                    {
                        //計算相差天數
                        int intday = intnowweek - intstdweek ;
                        //設定日期為當週初日 + 7 (加到下一次該事件日期) - 相差天數(用來決定事件在這週中的日期)
                        dtmCood = System.DateTime.Now;
                        dtmCood = dtmCood.Date; 
                        dtmCood =dtmCood.AddDays(Convert.ToDouble(7-intday));
                        //設定時間
                        dtmCood = dtmCood.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                        dtmCood = dtmCood.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));
                        if (dtmtemp.Year == 1)
                        {
                            dtmtemp = dtmCood;
                            strName = ReadSchedule[ii, 0];
                        }
                        else
                        {
                            tsdif = dtmtemp - dtmCood;
                            //找最靠近但不為負值
                            if (tsdif.TotalMinutes > 0)
                            {
                                dtmtemp = dtmCood;
                                strName = ReadSchedule[ii, 0];
                            }
                        }
                    }
                }
                //如果為每月
                else if (ReadSchedule[ii, 2] == "Month")
                {
                    dtmCood = System.Convert.ToDateTime(ReadSchedule[ii, 4]);
                    //設定時間
                    dtmCood = dtmCood.AddHours(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(0, 2)));
                    dtmCood = dtmCood.AddMinutes(System.Convert.ToDouble(ReadSchedule[ii, 6].Substring(3, 2)));

                }
                    // The label is rewritten after every row, so the text left at the end names
                    // the best candidate after the last row.
                    label12.Text = "Next Start Number:" + strName;
            }

        }

        /// <summary>
        /// Modify handler. It mirrors button1_Click's start-time and event-type checks, then
        /// updates the row whose first-column Number is selected. It refuses the change if another
        /// row already uses the same start time, notifies the client and reloads the grid.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            string TimeMin = "";
            string TimeSec = "";
            bool YN = false;
            bool Yn = false;
            bool OK = false;

            OleDbConnection objConn = null;
            OleDbDataAdapter objAdapter = null;
            DataSet myDataSet = null;

            String EventName = "";
            string code = "";
            //取得所選定的流水號
            string sel_num;
            try
            {
                // The number of the selected row is read first. If there is no current row or its
                // first cell is empty, the exception ends the handler with the words[118] message
                // before any checks run.
                sel_num = dataGridView1.CurrentRow.Cells[0].Value.ToString();
            }
            catch
            {
                MessageBox.Show(Form1.words[118] + "!");
                return;
            }


            //檢查時間是否合理---------------------------------
            try
            {
                string[] temptime = textBox1.Text.Split(':');

                if (temptime.Length > 1)
                {
                    //------------避免有問題
                    if (Convert.ToInt16(temptime[0]) > 23 || Convert.ToInt16(temptime[0]) < 0 || Convert.ToInt16(temptime[1]) > 59 || Convert.ToInt16(temptime[1]) < 0)
                    {
                        textBox1.Text = this.OpenFormTime;
                        MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                        textBox1.Focus();
                        return;
                    }
                    //-------------------實際判斷
                    if (comboBox2.SelectedIndex == 0)
                    {
                        System.DateTime dtm_nowtime = System.DateTime.Now;
                        System.DateTime dtm_getdatetime = System.Convert.ToDateTime(dateTimePicker1.Value.ToShortDateString() + " " + textBox1.Text);
                        if (dtm_nowtime > dtm_getdatetime)
                        {
                            MessageBox.Show(Form1.words[170] + ":" + System.Convert.ToString(dtm_getdatetime) + " " + Form1.words[171] + "!");
                            textBox1.Text = this.OpenFormTime;
                            textBox1.Focus();
                            return;
                        }
                        else
                        {
                            YN = true;
                        }
                    }
                    else
                    {
                        YN = true;
                    }
                }
                else
                {
                    // Unlike button1_Click, this path does not return. YN stays false, the
                    // event-type checks still run, and the final gate then returns without saving
                    // or showing a further message.
                    textBox1.Text = this.OpenFormTime;
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox1.Focus();
                }
            }
            catch
            {
                textBox1.Text = this.OpenFormTime;
                MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                textBox1.Focus();
                return;
            }


            //------------------------------
            if (radioButton1.Checked)  //測試10秒
            {
                EventName = label3.Text;
                code = "T";
                Yn = true;
            }
            else if (radioButton2.Checked)  //測試至電池低電
            {
                EventName = label4.Text;
                code = "TL";
                Yn = true;
            }
            else if (radioButton4.Checked)  //指定分鐘後關機
            {
                try
                {
                    int testshuttime;
                    testshuttime = System.Convert.ToInt16(textBox3.Text);
                    //例外處理
                    if (testshuttime > 0 && testshuttime < 11)
                    {
                        if (testshuttime == 10)
                        {
                            TimeMin = testshuttime.ToString("##");
                        }
                        else
                        {
                            TimeMin = testshuttime.ToString("0#");
                        }
                        code = "S" + TimeMin;
                        // Same S plus two-digit minutes code as in the add handler. For values 1
                        // to 10, the plain ToString used here for the name gives the same text as
                        // the add handler's "##".
                        EventName = label7.Text + " " + testshuttime.ToString() + " " + label9.Text;
                        Yn = true;

                    }
                    else
                    {
                        MessageBox.Show(Form1.words[124] + " 1~10");
                        textBox3.Text = "";
                        textBox3.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show(Form1.words[124] + " 1~10");
                    textBox3.Text = "";
                    textBox3.Focus();
                    return;
                }
            }
            else if (radioButton5.Checked)  //測試至指定時間
            {
                bool YN1 = false;
                bool YN2 = false;
                TimeSpan sectime = TimeSpan.Zero;
                //------------------要執行時間的檢查
                try
                {
                    int testshuttime;
                    testshuttime = System.Convert.ToInt16(textBox4.Text);
                    //例外處理--------------------                
                    if (testshuttime > 0 && testshuttime < 11)
                    {
                        if (testshuttime == 10)
                        {
                            TimeMin = testshuttime.ToString("##");
                        }
                        else
                        {
                            TimeMin = testshuttime.ToString("0#");
                        }
                        YN1 = true;
                    }
                    else
                    {
                        MessageBox.Show(Form1.words[124] + " 1~10");
                        textBox4.Text = "";
                        YN1 = false;
                        textBox4.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show(Form1.words[124] + " 1~10");
                    textBox4.Text = "";
                    YN1 = false;
                    textBox4.Focus();
                    return;
                }

                //---------------------------結束時間的檢查
                string[] temptime = textBox5.Text.Split(':');
                if (temptime.Length < 2)
                {
                    textBox5.Text = "00:00";
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox5.Focus();
                    return;
                }
                //------------------------------------

                try
                {
                    System.DateTime dtm_endtime;
                    string str_getdate = comboBox2.SelectedIndex == 0 ? dateTimePicker1.Value.ToShortDateString() + " " : "";//單次事件用所選的日期
                    dtm_endtime = System.Convert.ToDateTime(str_getdate + textBox5.Text);

                    System.DateTime dtm_nowtime = System.DateTime.Now;
                    if (comboBox3.SelectedIndex == 0)
                    {
                        // The start time is built from the same date prefix as the end, and
                        // sectime is zero, so this matches button1_Click. The same-day and
                        // multi-day rules that follow are identical to the add handler, and the
                        // stored R minutes are computed the same way.
                        System.DateTime dtm_starttime = System.Convert.ToDateTime(str_getdate + textBox1.Text).Add(sectime);
                        //原本若是同一天的話直接用的這段 Start
                        if (dtm_nowtime > dtm_starttime || dtm_nowtime > dtm_endtime)
                        {
                            if (dtm_nowtime > dtm_starttime)
                            {
                                MessageBox.Show(Form1.words[170] + ":" + System.Convert.ToString(dtm_starttime) + " " + Form1.words[171] + "!");
                                textBox1.Text = this.OpenFormTime;
                                textBox1.Focus();
                                return;
                            }
                            else if (dtm_nowtime > dtm_endtime)
                            {
                                MessageBox.Show(Form1.words[169] + ":" + System.Convert.ToString(dtm_endtime) + " " + Form1.words[171] + "!");
                                textBox5.Text = "00:00";
                                textBox5.Focus();
                                return;
                            }
                            YN2 = false;
                        }
                        //原本若是同一天的話直接用的這段 End
                        else
                        {
                            //如果今天單位為分鐘
                            TimeSpan ts_minute = dtm_endtime - (dtm_starttime.AddMinutes(System.Convert.ToInt16(TimeMin)));
                            if (System.Convert.ToInt16(ts_minute.TotalMinutes) < 1)
                            {
                                MessageBox.Show(Form1.words[170] + ":" + textBox1.Text + " " + Form1.words[172] + " " + textBox4.Text + " " + Form1.words[173] + " " + Form1.words[169] + " :" + textBox5.Text);

                                YN2 = false;
                                return;
                            }
                            else
                            {
                                int TimeSec_minute = System.Convert.ToInt16(ts_minute.TotalMinutes);
                                TimeSec = TimeSec_minute.ToString("0000");
                                YN2 = true;
                            }
                        }

                    }
                    else
                    {
                        //如果今天單位為天
                        if (comboBox3.SelectedIndex == 1)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(1);
                        }
                        if (comboBox3.SelectedIndex == 2)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(2);
                        }
                        if (comboBox3.SelectedIndex == 3)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(3);
                        }
                        if (comboBox3.SelectedIndex == 4)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(4);
                        }
                        if (comboBox3.SelectedIndex == 5)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(5);
                        }
                        if (comboBox3.SelectedIndex == 6)
                        {
                            dtm_endtime = System.Convert.ToDateTime(textBox5.Text).AddDays(6);
                        }
                        System.DateTime dtm_starttime = System.Convert.ToDateTime(textBox1.Text).Add(sectime);
                        TimeSpan ts_minute = dtm_endtime - dtm_starttime;
                        int TimeSec_minute = System.Convert.ToInt16(ts_minute.TotalMinutes) - System.Convert.ToInt16(TimeMin);
                        TimeSec = TimeSec_minute.ToString("0000");
                        YN2 = true;

                    }
                }
                catch
                {
                    textBox5.Text = "00:00";
                    MessageBox.Show(Form1.words[124] + " 00:00~23:59");
                    textBox5.Focus();
                    return;
                }

                if (YN1 == true && YN2 == true)
                {
                    code = "S" + TimeMin + "R" + TimeSec;
                    if (TimeMin.Substring(0, 1) == "0")
                    {
                        TimeMin = TimeMin.Substring(1, 1);
                    }
                    // The text is the same as in the add handler, so an edited row gets a name in
                    // the same format as a new one.
                    EventName = label11.Text + " " + TimeMin + " " + label10.Text + " " + label8.Text + " " + comboBox3.SelectedItem.ToString() + " " + textBox5.Text;
                    Yn = true;
                }
            }

            // Both failure cases return here. Only a missing event type shows a message; a failed
            // start-time check has either shown its own message already or, on the no-colon path,
            // shown it without returning.
            if (Yn != true || YN!=true)
            {
                if (Yn != true)
                {
                    MessageBox.Show(Form1.words[174] + ".");
                    return;
                }
                else
                {
                    return;
                }

            }
            else
            {
                OK = true;
            }


            if (OK == true)
            {
                //----------------------寫入資料----------------------------------

                string machineName = comboBox17.SelectedItem.ToString();
                string eventTimes;
                if (comboBox2.SelectedIndex ==0)
                {eventTimes = "NO";}
                else
                { eventTimes = comboBox2.SelectedItem.ToString();}
                string eventDate = dateTimePicker1.Value.ToString("yyyy/MM/dd");
                string eventWeek = dateTimePicker1.Value.DayOfWeek.ToString();
                string eventTime = System.Convert.ToDateTime(textBox1.Text).ToString("HH:mm");
                string Note = "";
                

                //判斷要修改的號碼是否存在
                try
                {
                    sel_num = dataGridView1.CurrentRow.Cells[0].Value.ToString();
                }
                catch
                {
                    MessageBox.Show(Form1.words[118] + "!");
                    return;
                }

                string conStr;
                conStr = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                objConn = new OleDbConnection(conStr);
                objConn.Open();
                //進行修改前，先確認該設定時間是否與DB內有重複，若沒有則執行，若有則略過
                string SQLstring = "Select * from Schedule where [Time]=? and Number<>?";

                OleDbCommand objCommand = new OleDbCommand(SQLstring, objConn);
                objCommand.Parameters.AddWithValue("@Time", eventTime);
                objCommand.Parameters.AddWithValue("@Number", Convert.ToInt32(sel_num));
                OleDbDataReader objdr = objCommand.ExecuteReader();
                if (objdr.HasRows == false)
                {
                    try
                    {
                        string conStr2;
                        conStr2 = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                        objConn.Close();
                        objConn = new OleDbConnection(conStr2);
                        objConn.Open();
                        // Positional binding again: the eight SET values are added in column
                        // order, and the Number for the WHERE clause must be added last, because
                        // it is the ninth ?.
                        string strCmd = "Update Schedule SET [Machine]=?,[Repeat]=?,[Event]=?,[Date]=?";
                        strCmd = strCmd + ",[Week]=?,[Time]=?,[Note]=?,[EventCode]=?";
                        strCmd = strCmd + " Where Number=?";
                        objAdapter = new OleDbDataAdapter(strCmd, objConn);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Machine", machineName);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Repeat", eventTimes);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Event", EventName);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Date", eventDate);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Week", eventWeek);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Time", eventTime);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Note", Note);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@EventCode", code);
                        objAdapter.SelectCommand.Parameters.AddWithValue("@Number", Convert.ToInt32(sel_num));
                        myDataSet = new DataSet();
                        // As with the insert, Fill runs the UPDATE for its side effect, and the
                        // DataSet stays empty.
                        objAdapter.Fill(myDataSet, "Schedule");
                        mynet.ClientSendCommand("Schedule Change");
                    }
                    catch
                    {
                        MessageBox.Show(Form1.words[120] + "!");
                    }
                    finally
                    {
                        objConn.Close();
                        objAdapter.Dispose();
                        myDataSet.Dispose();
                        dataAddRefresh();
                    }                  
                }
                else
                {
                    objConn.Close();
                    MessageBox.Show(Form1.words[149]);
                }
            }
        }
 
        /// <summary>
        /// Delete handler. It reads the Number from the first cell of the current row and deletes
        /// that row by Number, then notifies the client. The grid is reloaded in finally whether or
        /// not the delete succeeded.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            //---------------------刪除並判斷是否在DataBase內存在
            OleDbConnection objConn = null;
            OleDbDataAdapter objAdapter = null;
            DataSet myDataSet = null;

            String SelectNumber = "0";
            //判定是否有元件選定
            try
            {
                // No current row, or an empty first cell, ends the handler with the words[118]
                // message before the database is opened.
                SelectNumber = dataGridView1.CurrentRow.Cells[0].Value.ToString();
            }
            catch
            {
                MessageBox.Show(Form1.words[118] + "!");
                return;
            }
            //將用戶所選定的項目刪除
            try
            {
                
                string conStr;
                conStr = @"Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + System.Windows.Forms.Application.StartupPath + @"\Data.mdb;";
                objConn = new OleDbConnection(conStr);
                objConn.Open();
                string strCmd = "Delete From Schedule Where Number=?";
                objAdapter = new OleDbDataAdapter(strCmd, objConn);
                // A Number that is not an integer throws here inside the try, so it is reported
                // with the generic words[120] message instead of crashing the form.
                objAdapter.SelectCommand.Parameters.AddWithValue("@Number", Convert.ToInt32(SelectNumber));
                myDataSet = new DataSet();
                objAdapter.Fill(myDataSet, "Schedule");
                mynet.ClientSendCommand("Schedule Change");
            }
            catch
            {
                MessageBox.Show(Form1.words[120] + "!");
            }
            finally
            {

                // Each object is checked for null because a failure may come before it was
                // created. dataAddRefresh runs last so the grid always reloads from the database.
                if (objConn != null) objConn.Close();
                if (objAdapter != null) objAdapter.Dispose();
                if (myDataSet != null) myDataSet.Dispose();
                dataAddRefresh();

            }
            
        }

         /// <summary>
         /// A click on any cell selects its whole row, so CurrentRow and the visible selection
         /// point at the same entry for modify and delete. RowIndex is -1 for the column header,
         /// which is excluded.
         /// </summary>
         private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)      
        {
            if (dataGridView1.Rows.Count > 0 && e.RowIndex > -1)
            {
                dataGridView1.Rows[e.RowIndex].Selected = true;
            }
        }


        //-----------防呆------------
        private void textBox3_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the digits 0 to 9 and backspace (character 8) reach the delay box; any other
            // key is marked handled and dropped. An empty box is still possible, and the click
            // handlers report it through their Convert.ToInt16 catch.
            if((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
                e.Handled = true;
        }

        /// <summary>
        /// The same digit-and-backspace filter for the delay box used by the run-until-time event
        /// type.
        /// </summary>
        private void textBox4_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
                e.Handled = true;
        }
 
    }
    
}
