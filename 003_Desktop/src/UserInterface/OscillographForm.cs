/*
 * Plots one day or one hour of logged machine readings, taken from a Jet database file, onto a
 * bitmap shown in pictureBox1. A load runs when the form opens, when the user presses button32,
 * and when the user picks another time range in comboBox10. LoadDBToArray builds a query from the
 * machine, date and range controls, fills dataGridView1, copies the grid's numeric columns into an
 * array and hands them to paint. paint draws the grid, converts timestamps to seconds through
 * dtToTotalSeconds and the shared TotalSeconds field, maps the kept samples to pixels and joins
 * nearby ones with coloured lines. The legend methods then show a coloured swatch and a label for
 * each plotted series.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace UserInterface
{
    public partial class OscillographForm : Form
    {
        /// <summary>
        /// Seconds from the start of the plotted day or hour for each fetched row except the last.
        /// paint allocates it with dt.Length - 1 entries and dtToTotalSeconds fills it, so it must
        /// be allocated before that call.
        /// </summary>
        double[] TotalSeconds;
        /// <summary>
        /// Lets comboBox10_SelectedIndexChanged ignore the first selection change, so the initial
        /// load done in OscillographForm_Load is not repeated.
        /// </summary>
        private Boolean firstTimeOpen = true;
        public OscillographForm()
        {           
            InitializeComponent();
        }
        
        /// <summary>
        /// Sizing happens first, so paint (reached through LoadDBToArray) creates its bitmap at
        /// 1900 by 350. defaultSet must run before LoadDBToArray because the query reads the combo
        /// box selections that defaultSet sets.
        /// </summary>
        private void OscillographForm_Load(object sender, EventArgs e)
        {
            // The form spans the primary screen's working area, and OscillographForm_SizeChanged
            // keeps it that way.
            this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            // The drawing code in paint uses fixed coordinates up to x = 1890 and y = 330, so this
            // picture box size must stay in step with them.
            pictureBox1.Width = 1900;
            pictureBox1.Height = 350;
            // Today's date is the default day to plot.
            dateTimePicker3.Value = DateTime.Now;
            defaultSet();
            LoadDBToArray();
        }

        /// <summary>
        /// Reapplies the fonts chosen by GeneralForm.LanguageInd and, when changLan is true,
        /// reloads the texts from Form1.words. The font branches repeat the ones in defaultSet, so
        /// a change to one should be mirrored in the other.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            // LanguageInd 11 selects Arial at 9 points, 12 selects the other face at 14 points,
            // and any other value uses that face at 9 points.
            if (GeneralForm.LanguageInd == 11)
            {
                label92.Font = new System.Drawing.Font("Arial", 9f);
                label91.Font = new System.Drawing.Font("Arial", 9f);
                button32.Font = new System.Drawing.Font("Arial", 9f);
                label93.Font = new System.Drawing.Font("Arial", 9f);
                label55.Font = new System.Drawing.Font("Arial", 9f);
                comboBox22.Font = new System.Drawing.Font("Arial", 9f);
                label1.Font = new System.Drawing.Font("Arial", 9f);
                label2.Font = new System.Drawing.Font("Arial", 9f);
                label3.Font = new System.Drawing.Font("Arial", 9f);
                label4.Font = new System.Drawing.Font("Arial", 9f);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label92.Font = new System.Drawing.Font("新細明體", 14f);
                label91.Font = new System.Drawing.Font("新細明體", 14f);
                button32.Font = new System.Drawing.Font("新細明體", 14f);
                label93.Font = new System.Drawing.Font("新細明體", 14f);
                label55.Font = new System.Drawing.Font("新細明體", 14f);
                comboBox22.Font = new System.Drawing.Font("新細明體", 14f);
                label1.Font = new System.Drawing.Font("新細明體", 14f);
                label2.Font = new System.Drawing.Font("新細明體", 14f);
                label3.Font = new System.Drawing.Font("新細明體", 14f);
                label4.Font = new System.Drawing.Font("新細明體", 14f);
            }
            else
            {
                label92.Font = new System.Drawing.Font("新細明體", 9f);
                label91.Font = new System.Drawing.Font("新細明體", 9f);
                button32.Font = new System.Drawing.Font("新細明體", 9f);
                label93.Font = new System.Drawing.Font("新細明體", 9f);
                label55.Font = new System.Drawing.Font("新細明體", 9f);
                comboBox22.Font = new System.Drawing.Font("新細明體", 9f);
                label1.Font = new System.Drawing.Font("新細明體", 9f);
                label2.Font = new System.Drawing.Font("新細明體", 9f);
                label3.Font = new System.Drawing.Font("新細明體", 9f);
                label4.Font = new System.Drawing.Font("新細明體", 9f);
            }

            if (changLan)
            {
                // Texts are reloaded only on request, so a font-only refresh leaves them as they
                // are.
                label92.Text = Form1.words[95] + ":";
                label91.Text = Form1.words[96] + ":";
                button32.Text = Form1.words[121];
                label93.Text = Form1.words[122] + ":";
                label55.Text = Form1.words[123] + ":";
                // The selection is saved because clearing the items resets SelectedIndex to -1,
                // and restoring it keeps the chosen series. The new list must keep the same five
                // entries in the same order, since paint reads the index as series 0 to 4.
                int DataNameIndex = comboBox22.SelectedIndex;
                comboBox22.Items.Clear();
                comboBox22.Items.Add(Form1.words[66]);
                comboBox22.Items.Add(Form1.words[49]);
                comboBox22.Items.Add(Form1.words[50]);
                comboBox22.Items.Add(Form1.words[51]);
                comboBox22.Items.Add(Form1.words[53]);
                comboBox22.SelectedIndex = DataNameIndex;
                label1.Text = Form1.words[49];
                label2.Text = Form1.words[50];
                label3.Text = Form1.words[51];
                label4.Text = Form1.words[53];
                label5.Text = Form1.words[118] + "!";
            }
        }

        /// <summary>
        /// Sets fonts, texts, the date format and the combo box contents once at load. It adds
        /// items without clearing the lists, so a second call would duplicate entries.
        /// </summary>
        private void defaultSet()
        {
            if (GeneralForm.LanguageInd == 11)
            {
                label92.Font = new System.Drawing.Font("Arial", 9f);
                label91.Font = new System.Drawing.Font("Arial", 9f);
                button32.Font = new System.Drawing.Font("Arial", 9f);
                label93.Font = new System.Drawing.Font("Arial", 9f);
                label55.Font = new System.Drawing.Font("Arial", 9f);
                comboBox22.Font = new System.Drawing.Font("Arial", 9f);
                label1.Font = new System.Drawing.Font("Arial", 9f);
                label2.Font = new System.Drawing.Font("Arial", 9f);
                label3.Font = new System.Drawing.Font("Arial", 9f);
                label4.Font = new System.Drawing.Font("Arial", 9f);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label92.Font = new System.Drawing.Font("新細明體", 14f);
                label91.Font = new System.Drawing.Font("新細明體", 14f);
                button32.Font = new System.Drawing.Font("新細明體", 14f);
                label93.Font = new System.Drawing.Font("新細明體", 14f);
                label55.Font = new System.Drawing.Font("新細明體", 14f);
                comboBox22.Font = new System.Drawing.Font("新細明體", 14f);
                label1.Font = new System.Drawing.Font("新細明體", 14f);
                label2.Font = new System.Drawing.Font("新細明體", 14f);
                label3.Font = new System.Drawing.Font("新細明體", 14f);
                label4.Font = new System.Drawing.Font("新細明體", 14f);
            }
            else
            {
                label92.Font = new System.Drawing.Font("新細明體", 9f);
                label91.Font = new System.Drawing.Font("新細明體", 9f);
                button32.Font = new System.Drawing.Font("新細明體", 9f);
                label93.Font = new System.Drawing.Font("新細明體", 9f);
                label55.Font = new System.Drawing.Font("新細明體", 9f);
                comboBox22.Font = new System.Drawing.Font("新細明體", 9f);
                label1.Font = new System.Drawing.Font("新細明體", 9f);
                label2.Font = new System.Drawing.Font("新細明體", 9f);
                label3.Font = new System.Drawing.Font("新細明體", 9f);
                label4.Font = new System.Drawing.Font("新細明體", 9f);
            }
            
            // The labels and the button take their texts from Form1.words, which must already be
            // loaded.
            label92.Text = Form1.words[95] + ":";
            label91.Text = Form1.words[96] + ":";
            button32.Text = Form1.words[121];
            label93.Text = Form1.words[122] + ":";
            label55.Text = Form1.words[123] + ":";
            // Item order fixes DataNameIndex in paint: 0 draws all four series, and 1 to 4 draw
            // input voltage, output voltage, frequency and battery capacity, matching the query's
            // column order.
            comboBox22.Items.Add(Form1.words[66]);
            comboBox22.Items.Add(Form1.words[49]);
            comboBox22.Items.Add(Form1.words[50]);
            comboBox22.Items.Add(Form1.words[51]);
            comboBox22.Items.Add(Form1.words[53]);
            // The picker shows the same yyyy/MM/dd form that LoadDBToArray writes into the query.
            dateTimePicker3.Format = DateTimePickerFormat.Custom;
            dateTimePicker3.CustomFormat = "yyyy/MM/dd";

            // MachineCount is a string, and only "1" to "4" add entries, taking names in order
            // from Form1.MachineName. The list index becomes the table suffix in LoadDBToArray.
            if (Form1.MachineCount == "1")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
            }
            else if(Form1.MachineCount == "2")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
            }
            else if (Form1.MachineCount == "3")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
                comboBox21.Items.Add(Form1.MachineName[2]);
            }
            else if (Form1.MachineCount == "4")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
                comboBox21.Items.Add(Form1.MachineName[2]);
                comboBox21.Items.Add(Form1.MachineName[3]);
            }

            // Index 0 of comboBox10 is the whole-day range in LoadDBToArray.
            comboBox21.SelectedIndex = 0;
            comboBox22.SelectedIndex = 0;
            comboBox10.SelectedIndex = 0;
            label1.Text = Form1.words[49];
            label2.Text = Form1.words[50];
            label3.Text = Form1.words[51];
            label4.Text = Form1.words[53];
            label5.Text = Form1.words[118] + "!";
        }

        /// <summary>
        /// Controls are disabled so that another load cannot start meanwhile. LoadDBToArray enables
        /// them again after a successful plot, while a failure closes the form.
        /// </summary>
        private void button32_Click(object sender, EventArgs e)
        {
            comboBox21.Enabled = false;
            comboBox22.Enabled = false;
            comboBox10.Enabled = false;
            button32.Enabled = false;
            LoadDBToArray();
        }

        /// <summary>
        /// Reads the chosen machine, series, date and range, queries the matching rows, shows them
        /// in dataGridView1 and passes their values to paint. The grid is the only route the data
        /// takes to the array, so paint sees exactly the rows the grid holds.
        /// </summary>
        private void LoadDBToArray()
        {
            // The machine index maps straight to a table name; for example, index 2 reads table
            // Machine2.
            string tableName = "Machine" + comboBox21.SelectedIndex;
            int DataNameIndex = comboBox22.SelectedIndex;

            string date = dateTimePicker3.Value.ToString("yyyy/MM/dd");

            string timeStart, timeEnd;
            Boolean RangeOneDay;
            // Index 0 means the whole day, and index k means hour k - 1. RangeOneDay chooses the
            // day or hour scale in paint and dtToTotalSeconds.
            if (comboBox10.SelectedIndex == 0)
            {
                timeStart = "00:00";
                timeEnd = "23:59";

                RangeOneDay = true;
            }
            else
            {
                // With index 15, i = 14, and D2 padding gives 14:00 and 14:59. Single digits
                // become 00 to 09, so the text bounds compare in time order.
                int i = comboBox10.SelectedIndex - 1;
                timeStart = string.Format("{0:D2}", i) + ":00";
                timeEnd = string.Format("{0:D2}", i) + ":59";

                RangeOneDay = false;
            }

            OleDbConnection myConnection = null;
            try
            {
                OleDbDataAdapter myOleDbDataAdapter = null;
                DataSet myDataSet = null;
                // Data.mdb is expected beside the executable and is opened with the Jet OLE DB
                // provider.
                String connStr = "Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + Application.StartupPath + @"\Data.mdb;Jet OLEDB:Database Password=";
                myConnection = new OleDbConnection(connStr);
                myConnection.Open();

                // Each timestamp is formatted to the minute and compared as text against the
                // bounds, so an upper bound of hh:59 covers that whole minute. The first column is
                // the time and the other four are the readings. Ordering by date keeps the
                // timestamps ascending for paint.
                string myQuery = "select Format(date, 'yyyy/mm/dd hh:mm:ss') as [Time] , [InputVoltage] as [Input Voltage] , [OutputVoltage] as [Output Voltage], [Frequency] , [BatteryCapacious] as [Battery Capacious] from " + tableName + " where Format(date, 'yyyy/mm/dd HH:mm') between '" + date + " " + timeStart + "' and '" + date + " " + timeEnd + "' Order by  [date]";

                myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
                myDataSet = new DataSet();
                // The result table takes the machine table's name, which is also the key used to
                // read it back for the grid.
                myOleDbDataAdapter.Fill(myDataSet, tableName);              

                // Binding the table to dataGridView1 both shows the rows and supplies the RowCount
                // and cell values read below.
                dataGridView1.DataSource = myDataSet.Tables[tableName];

                int rowCount = dataGridView1.RowCount;
                int colCount = dataGridView1.ColumnCount;

                DateTime[] dt = new DateTime[rowCount];
                short[] InputVoltage = new short[rowCount];
                short[] OutputVoltage = new short[rowCount];
                short[] Frequency = new short[rowCount];
                short[] BatteryCapacious = new short[rowCount];

                // Column 0 of the grid is the time, so each row's remaining colCount - 1 readings
                // go into DBArray shifted one place left; with the query above, that is four
                // columns.
                double[,] DBArray = new double[rowCount, colCount - 1];
                for (int i = 0; i < rowCount; i++)
                {
                    for (int j = 1; j < colCount; j++)
                    {
                        DBArray[i, j - 1] = Convert.ToDouble(dataGridView1[j, i].Value);
                    }

                    // Cell 0 holds the formatted time text, which is parsed back into a DateTime
                    // using the current culture.
                    dt[i] = Convert.ToDateTime(dataGridView1[0, i].Value);
                }

                // paint runs inside the try, so a drawing error also takes the failure path.
                paint(RangeOneDay, DBArray, dt, DataNameIndex);

                // Re-enabling happens only on success, undoing the disabling done by
                // button32_Click and comboBox10_SelectedIndexChanged.
                comboBox21.Enabled = true;
                comboBox22.Enabled = true;
                comboBox10.Enabled = true;
                button32.Enabled = true;
                System.Windows.Forms.MessageBox.Show(Form1.words[114] + "!");
            }
            catch
            {
                // Any failure, whether in the query or in plotting, closes the form before the
                // message is shown.
                this.Close();
                System.Windows.Forms.MessageBox.Show(Form1.words[120] + "!");
            }
            finally
            {
                // The connection is closed whether or not the load succeeded.
                if (myConnection != null) myConnection.Close();
            }
        }

        /// <summary>
        /// Draws the grid and a 0 to 300 value scale on a new bitmap sized from pictureBox1, then
        /// draws the chosen series on it. Plot x runs from 90 to 1890: 1800 pixels for a day (48
        /// seconds each) or for an hour (2 seconds each). y is 305 minus the reading, one pixel per
        /// unit, so a reading of 220 lands at y = 85. The finished bitmap replaces the old one, and
        /// the legend is rebuilt.
        /// </summary>
        private void paint(Boolean RangeOneDay, double[,] DBArray, DateTime[] dt, int DataNameIndex)
        {
            SolidBrush myBrush1 = new SolidBrush(Color.LightYellow);
            Bitmap surface = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            Graphics g = Graphics.FromImage(surface);
            Pen whitepen = new Pen(Color.LightGray, 1);      
            Font axisFont = new System.Drawing.Font("Times New Roman", 10);

            if (RangeOneDay == true)
            {
                // Fills the plot background; the rectangle reaches past the bitmap's 350 pixel
                // height and is clipped.
                Rectangle myRectangle1 = new Rectangle(40, 0, 1860, 360);
                g.FillRectangle(myBrush1, myRectangle1);

                // Horizontal lines at y = 55 to 305, in steps of 50, carry labels 250 down to 0.
                // With the top line at y = 5 for 300, each unit is one pixel, matching the 305 -
                // value used below.
                for (int i = 1; i < 7; i++)
                {
                    g.DrawLine(whitepen, 90, 5 + 50 * i, 1890, 5 + 50 * i);
                    g.DrawString(Convert.ToString(50 * (6 - i)), axisFont, Brushes.Black, 60, 47 + 50 * (i - 1));
                }
                g.DrawLine(whitepen, 90, 5, 1890, 5);

                // 1800 / 24 gives 75 pixels per hour, so 24 hour lines plus a closing line at 90 +
                // 75 * 24 = 1890 span the plot.
                int longer = (1900 - 100) / 24;
                for (int i = 0; i < 24; i++)
                {
                    g.DrawLine(whitepen, 90 + longer * i, 5, 90 + longer * i, 305);
                    // Hour labels sit 5 pixels left of each line, below the plot at y = 310.
                    g.DrawString(Convert.ToString(i), axisFont, Brushes.Black, 85 + longer * i, 310);
                }
                g.DrawLine(whitepen, 90 + longer * 24, 5, 90 + longer * 24, 305);
                g.DrawString("(Hour)", axisFont, Brushes.Black, 950, 330);
            }
            else
            {
                Rectangle myRectangle1 = new Rectangle(40, 0, 1860, 360);
                g.FillRectangle(myBrush1, myRectangle1);

                for (int i = 1; i < 7; i++)
                {
                    g.DrawLine(whitepen, 90, 5 + 50 * i, 1890, 5 + 50 * i);
                    g.DrawString(Convert.ToString(50 * (6 - i)), axisFont, Brushes.Black, 60, 47 + 50 * (i - 1));
                }
                g.DrawLine(whitepen, 90, 5, 1890, 5);

                // 1800 / 12 gives 150, used only for the closing line at 1890. The minute lines
                // below are 30 pixels apart, and 60 of them cover the same 1800 pixels.
                int longer = (1900 - 100) / 12;
                for (int i = 0; i < 60; i++)
                {
                    // Labels 0 to 59 mark each minute, in a lighter brush than the day-mode hour
                    // labels.
                    g.DrawLine(whitepen, 90 + 30 * i, 5, 90 + 30 * i, 305);
                    g.DrawString(Convert.ToString(i), axisFont, Brushes.RosyBrown, 85 + 30 * i, 310);
                }
                g.DrawLine(whitepen, 90 + longer * 12, 5, 90 + longer * 12, 305);
                g.DrawString("(Min.)", axisFont, Brushes.Black, 950, 330);
            }

            // At least two rows are needed, since TotalSeconds has one entry fewer than dt;
            // otherwise label5 shows the no-data message.
            if (dt.Length > 1)
            {
                label5.Visible = false;
                // The shared array must exist before dtToTotalSeconds fills it. Its length leaves
                // out the last row, so index i lines up in DBArray and TotalSeconds.
                TotalSeconds = new double[dt.Length - 1];
                dtToTotalSeconds(dt, RangeOneDay);
                int count = 0;

                // Two passes are made: the first counts the kept samples so that pixel can be
                // sized, and the second fills it. Both passes must use the same tests.
                if (RangeOneDay == true)
                {
                    for (int i = 0; i < TotalSeconds.Length; i++)
                    {
                        // A zero value, produced by a reading at exactly midnight, is skipped.
                        // Only samples whose seconds leave remainder 0 or 1 when divided by 48 are
                        // kept. For example, 12:00:00 is 43200 seconds with remainder 0, so its
                        // column is 900 and it is drawn at x = 990.
                        if (TotalSeconds[i] != 0)
                        {
                            if (TotalSeconds[i] % 48 == 0 || TotalSeconds[i] % 48 == 1)
                            {
                                count++;
                            }
                        }
                    }

                    // Each row of pixel holds the x offset in column 0 and the four readings, as
                    // integers, in columns 1 to 4.
                    int[,] pixel = new int[count, 5];
                    count = 0;
                    for (int i = 0; i < TotalSeconds.Length; i++)
                    {
                        if (TotalSeconds[i] != 0)
                        {
                            if (TotalSeconds[i] % 48 == 0 || TotalSeconds[i] % 48 == 1)
                            {
                                // Integer division maps both 43200 and 43201 seconds to the same
                                // column, 900.
                                pixel[count, 0] = Convert.ToInt32(TotalSeconds[i]) / 48;
                                for (int j = 0; j < 4; j++)
                                {
                                    {
                                        if (j == 0)
                                        {
                                            // Convert.ToInt16 rounds to the nearest whole number
                                            // with halves going to even, and it throws for values
                                            // outside the short range.
                                            pixel[count, 1] = Convert.ToInt16(DBArray[i, 0]);
                                        }
                                        else if (j == 1)
                                        {
                                            pixel[count, 2] = Convert.ToInt16(DBArray[i, 1]);
                                        }
                                        else if (j == 2)
                                        {
                                            pixel[count, 3] = Convert.ToInt16(DBArray[i, 2]);
                                        }
                                        else
                                        {
                                            pixel[count, 4] = Convert.ToInt16(DBArray[i, 3]);
                                        }
                                    }                                    
                                }
                                count++;
                            }
                        }
                    }

                    // Consecutive kept samples are joined only when their columns differ by less
                    // than 2, so a gap in logging shows as a break instead of a long line.
                    for (int i = 0; i < pixel.GetLength(0) - 1; i++)
                    {
                        // Series 0 draws all four lines and 1 to 4 draw one each, in the same
                        // colours as the legend swatches.
                        if (DataNameIndex == 0)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] < 2)
                            {
                                Pen pen = new Pen(Color.Blue, 2);
                                // x is shifted by the 90 pixel left margin, and y is inverted so
                                // that larger readings sit higher.
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 1]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 1]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Red, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 2]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 2]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Green, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 3]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 3]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Purple, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 4]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 4]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 1)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] < 2)
                            {
                                Pen pen = new Pen(Color.Blue, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 1]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 1]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 2)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] < 2)
                            {
                                Pen pen = new Pen(Color.Red, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 2]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 2]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 3)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] < 2)
                            {
                                Pen pen = new Pen(Color.Green, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 3]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 3]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] < 2)
                            {
                                Pen pen = new Pen(Color.Purple, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 4]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 4]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < TotalSeconds.Length; i++)
                    {
                        if (TotalSeconds[i] != 0)
                        {
                            // Any whole second count passes this test, so in hour mode every
                            // nonzero sample is kept. Only a reading at minute 0, second 0 is
                            // skipped.
                            if (TotalSeconds[i] % 2 == 0 || TotalSeconds[i] % 2 == 1)
                            {
                                count++;
                            }
                        }
                    }

                    // Sized from the count above, which equals the number of nonzero entries.
                    int[,] pixel = new int[count, 5];
                    count = 0;
                    for (int i = 0; i < TotalSeconds.Length; i++)
                    {
                        if (TotalSeconds[i] != 0)
                        {
                            if (TotalSeconds[i] % 2 == 0 || TotalSeconds[i] % 2 == 1)
                            {
                                // At two seconds per pixel, 14:30:10 gives 1810 seconds and column
                                // 905.
                                pixel[count, 0] = Convert.ToInt32(TotalSeconds[i])/2;
                                for (int j = 0; j < 4; j++)
                                {
                                    {
                                        if (j == 0)
                                        {
                                            pixel[count, 1] = Convert.ToInt16(DBArray[i, 0]);
                                        }
                                        else if (j == 1)
                                        {
                                            pixel[count, 2] = Convert.ToInt16(DBArray[i, 1]);
                                        }
                                        else if (j == 2)
                                        {
                                            pixel[count, 3] = Convert.ToInt16(DBArray[i, 2]);
                                        }
                                        else
                                        {
                                            pixel[count, 4] = Convert.ToInt16(DBArray[i, 3]);
                                        }
                                    }
                                }
                                count++;
                            }
                        }
                    }

                    for (int i = 0; i < pixel.GetLength(0) - 1; i++)
                    {
                        if (DataNameIndex == 0)
                        {
                            // Joins samples up to 3 columns apart, that is within about six
                            // seconds; larger gaps leave a break.
                            if (pixel[i + 1, 0] - pixel[i, 0] <= 3)
                            {
                                Pen pen = new Pen(Color.Blue, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 1]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 1]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Red, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 2]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 2]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Green, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 3]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 3]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();

                                pen = new Pen(Color.Purple, 2);
                                point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 4]);
                                point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 4]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 1)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] <= 3)
                            {
                                Pen pen = new Pen(Color.Blue, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 1]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 1]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 2)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] <= 3)
                            {
                                Pen pen = new Pen(Color.Red, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 2]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 2]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else if (DataNameIndex == 3)
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] <= 3)
                            {
                                Pen pen = new Pen(Color.Green, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 3]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 3]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                        else
                        {
                            if (pixel[i + 1, 0] - pixel[i, 0] <= 3)
                            {
                                Pen pen = new Pen(Color.Purple, 2);
                                Point point1 = new Point(pixel[i, 0] + 90, 305 - pixel[i, 4]);
                                Point point2 = new Point(pixel[i + 1, 0] + 90, 305 - pixel[i + 1, 4]);
                                g.DrawLine(pen, point1, point2);
                                pen.Dispose();
                            }
                        }
                    }
                }
            }
            else
            {
                // With fewer than two rows, only the grid is drawn and label5 shows the message in
                // red.
                label5.Visible = true;
                label5.Text = Form1.words[118] + "!";
                label5.ForeColor = System.Drawing.Color.Red;
            }

            // All legend swatches are hidden first, then the ones matching the series index are
            // shown; index 0 shows all four.
            ClearLegend();
            if (DataNameIndex == 0) { ChooseLegend(1); }
            else if (DataNameIndex == 1) { ChooseLegend(2); }
            else if (DataNameIndex == 2) { ChooseLegend(3); }
            else if (DataNameIndex == 3) { ChooseLegend(4); }
            else if (DataNameIndex == 4) { ChooseLegend(5); }
            // The previous bitmap is disposed only after the picture box no longer refers to it.
            Image oldSurface = pictureBox1.Image;
            pictureBox1.Image = surface;
            if (oldSurface != null) oldSurface.Dispose();
            // The drawing objects created at the top of paint are released once the bitmap is
            // handed over; the bitmap itself now belongs to pictureBox1.
            g.Dispose();
            myBrush1.Dispose();
            whitepen.Dispose();
            axisFont.Dispose();
        }

        /// <summary>
        /// Writes into the shared TotalSeconds field, which must already have tempdt.Length - 1
        /// entries, so the last timestamp is not converted. Day mode counts from midnight, so
        /// 14:30:10 gives 52210. Hour mode drops the hour, so 14:30:10 gives 1810.
        /// </summary>
        private void dtToTotalSeconds(DateTime[] tempdt, Boolean RangeOneDay)
        {
            int hours, minutes, second;
            TimeSpan x;
            if (RangeOneDay == true)
            {
                for (int i = 0; i < tempdt.Length - 1; i++)
                {
                    hours = Convert.ToInt16(tempdt[i].Hour);
                    minutes = Convert.ToInt16(tempdt[i].Minute);
                    second = Convert.ToInt16(tempdt[i].Second);
                    x = new TimeSpan(hours, minutes, second);
                    TotalSeconds[i] = x.TotalSeconds;
                }
            }
            else
            {
                for (int i = 0; i < tempdt.Length - 1; i++)
                {
                    minutes = Convert.ToInt16(tempdt[i].Minute);
                    second = Convert.ToInt16(tempdt[i].Second);
                    x = new TimeSpan(0, minutes, second);
                    TotalSeconds[i] = x.TotalSeconds;
                }
            }
        }


        /// <summary>
        /// Argument 1 shows all four legend entries, 2 to 5 show one each, and any other value
        /// shows none.
        /// </summary>
        private void ChooseLegend(int i)
        {
            if (i == 1) { Legend1(); Legend2(); Legend3(); Legend4(); }
            else if (i == 2) { Legend1(); }
            else if (i == 3) { Legend2(); }
            else if (i == 4) { Legend3(); }
            else if (i == 5) { Legend4(); }
        }
        
        /// <summary>
        /// Hides all swatches and labels so that only the ones chosen next stay visible.
        /// </summary>
        private void ClearLegend()
        {
            this.pictureBox2.Visible = false;
            this.pictureBox3.Visible = false;
            this.pictureBox4.Visible = false;
            this.pictureBox5.Visible = false;
            this.label1.Visible = false;
            this.label2.Visible = false;
            this.label3.Visible = false;
            this.label4.Visible = false;
        }

        /// <summary>
        /// Shows the blue swatch and label for the first series. Pixel positions are scaled by
        /// screen DPI over 96, so at 144 DPI the line runs from x = 2 to 30 at y = 12
        /// (Convert.ToInt16 rounds 1.5 to the even 2).
        /// </summary>
        private void Legend1()
        {
            label1.Visible = true;
            pictureBox2.Visible = true;
            Graphics dpiGraphics = CreateGraphics();
            float dpiX = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float PW = Convert.ToSingle((dpiX / 96.0));
            label1.Text = Form1.words[49];
            Bitmap surface1 = new Bitmap(this.pictureBox2.Width, this.pictureBox2.Height);
            Pen BluePen = new Pen(Color.Blue, 3);
            Graphics g1 = Graphics.FromImage(surface1);

            g1.DrawLine(BluePen, Convert.ToInt16(1 * PW), Convert.ToInt16(8 * PW), Convert.ToInt16(20 * PW), Convert.ToInt16(8 * PW));
            BluePen.Dispose();
            g1.Dispose();

            pictureBox2.Image = surface1;
        }

        /// <summary>
        /// Follows the pattern of Legend1 for the red second series, drawn into pictureBox3 beside
        /// label2.
        /// </summary>
        private void Legend2()
        {
            label2.Visible = true;
            pictureBox3.Visible = true;
            Graphics dpiGraphics = CreateGraphics();
            float dpiX = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float PW = Convert.ToSingle((dpiX / 96.0));
            label2.Text = Form1.words[50];
            Bitmap surface2 = new Bitmap(this.pictureBox3.Width, this.pictureBox3.Height);
            Pen RedPen = new Pen(Color.Red, 3);
            Graphics g2 = Graphics.FromImage(surface2);

            g2.DrawLine(RedPen, Convert.ToInt16(1 * PW), Convert.ToInt16(8 * PW), Convert.ToInt16(20 * PW), Convert.ToInt16(8 * PW));
            RedPen.Dispose();
            g2.Dispose();

            pictureBox3.Image = surface2;
        }

        /// <summary>
        /// Follows the pattern of Legend1 for the green third series, drawn into pictureBox4 beside
        /// label3.
        /// </summary>
        private void Legend3()
        {
            label3.Visible = true;
            pictureBox4.Visible = true;
            Graphics dpiGraphics = CreateGraphics();
            float dpiX = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float PW = Convert.ToSingle((dpiX / 96.0));
            label3.Text = Form1.words[51];
            Bitmap surface3 = new Bitmap(this.pictureBox4.Width, this.pictureBox4.Height);
            Pen GreenPen = new Pen(Color.Green, 3);
            Graphics g3 = Graphics.FromImage(surface3);

            g3.DrawLine(GreenPen, Convert.ToInt16(1 * PW), Convert.ToInt16(8 * PW), Convert.ToInt16(20 * PW), Convert.ToInt16(8 * PW));
            GreenPen.Dispose();
            g3.Dispose();

            pictureBox4.Image = surface3;
        }

        /// <summary>
        /// Follows the pattern of Legend1 for the purple fourth series, drawn into pictureBox5
        /// beside label4.
        /// </summary>
        private void Legend4()
        {
            label4.Visible = true;
            pictureBox5.Visible = true;
            Graphics dpiGraphics = CreateGraphics();
            float dpiX = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float PW = Convert.ToSingle((dpiX / 96.0));
            label4.Text = Form1.words[53];
            Bitmap surface4 = new Bitmap(this.pictureBox5.Width, this.pictureBox5.Height);
            Pen PurplePen = new Pen(Color.Purple, 3);
            Graphics g4 = Graphics.FromImage(surface4);

            g4.DrawLine(PurplePen, Convert.ToInt16(1 * PW), Convert.ToInt16(8 * PW), Convert.ToInt16(20 * PW), Convert.ToInt16(8 * PW));
            PurplePen.Dispose();
            g4.Dispose();

            pictureBox5.Image = surface4;
        }

        /// <summary>
        /// Width is pinned to the primary screen's working area on every resize, and panel1 is kept
        /// 30 pixels narrower; a width of 1920 gives 1890.
        /// </summary>
        private void OscillographForm_SizeChanged(object sender, EventArgs e)
        {
            this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            panel1.Width = this.Width - 30;
        }

        /// <summary>
        /// The first change is ignored and only clears firstTimeOpen, since OscillographForm_Load
        /// loads the data itself. Later changes disable the controls and reload, as button32_Click
        /// does.
        /// </summary>
        private void comboBox10_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (firstTimeOpen == false)
            {
                comboBox21.Enabled = false;
                comboBox22.Enabled = false;
                comboBox10.Enabled = false;
                button32.Enabled = false;
                LoadDBToArray();
            }
            else
            {
                firstTimeOpen = false;
            }            
        }        
    }
}
