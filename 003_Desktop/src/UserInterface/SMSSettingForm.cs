/*
 * Edits the SMS part of the settings file config.co in the application folder. The constructor
 * reads zero-based entries 24 to 38 of that file into the controls. The Test button saves entries
 * 24–26 and runs SMSTo.exe with them. The Save button writes entries 24–38 back and sends a change
 * notice over the NetClient handed in by UseNet. The password in entry 25 is stored as
 * DES-encrypted Base64 through EnCode and DeCode, and SMSTo.exe receives that same encrypted
 * string. Fonts and captions follow GeneralForm.LanguageInd and Form1.words, and the layout is
 * scaled by screen DPI in Position, then respaced at Load by ChangeLocation.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;

namespace UserInterface
{
    public partial class SMSSettingForm : Form
    {
        /// <summary>
        /// Relative name that starts with a backslash, because every use joins it to
        /// Application.StartupPath by plain string concatenation rather than Path.Combine.
        /// </summary>
        private string FileName = "\\config.co";
        /// <summary>
        /// Stays null until UseNet is called. button3_Click dereferences it, so the owner must call
        /// UseNet before Save can be pressed.
        /// </summary>
        private NetClient netConnect = null;

        /// <summary>
        /// InitializeComponent has to run first, because DefaultSet sets fonts and text on the
        /// designer controls and fills them from the file. Position then sizes the form. If the
        /// settings file is missing or too short, the constructor throws.
        /// </summary>
        public SMSSettingForm()
        {
            InitializeComponent();
            DefaultSet();
            Position();
        }

        /// <summary>
        /// Reapplies fonts by GeneralForm.LanguageInd with the same three-way choice as DefaultSet.
        /// Index 11 gets Arial 9, index 12 gets 新細明體 12, and any other value gets 新細明體 9. Captions
        /// are refreshed from Form1.words only when changLan is true, so passing false changes
        /// fonts alone.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            if (GeneralForm.LanguageInd == 11)
            {
                label48.Font = new Font("Arial", 9, FontStyle.Regular);
                label49.Font = new Font("Arial", 9, FontStyle.Regular);
                label44.Font = new Font("Arial", 9, FontStyle.Regular);
                label45.Font = new Font("Arial", 9, FontStyle.Regular);
                label1.Font = new Font("Arial", 9, FontStyle.Regular);
                button13.Font = new Font("Arial", 9, FontStyle.Regular);

                groupBox5.Font = new Font("Arial", 9, FontStyle.Regular);
                label5.Font = new Font("Arial", 9, FontStyle.Regular);
                label8.Font = new Font("Arial", 9, FontStyle.Regular);
                label7.Font = new Font("Arial", 9, FontStyle.Regular);
                label6.Font = new Font("Arial", 9, FontStyle.Regular);
                label11.Font = new Font("Arial", 9, FontStyle.Regular);
                label10.Font = new Font("Arial", 9, FontStyle.Regular);
                label13.Font = new Font("Arial", 9, FontStyle.Regular);
                label2.Font = new Font("Arial", 9, FontStyle.Regular);
                label9.Font = new Font("Arial", 9, FontStyle.Regular);
                label12.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label4.Font = new Font("Arial", 9, FontStyle.Regular);

                button2.Font = new Font("Arial", 9, FontStyle.Regular);
                button3.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label48.Font = new Font("新細明體", 12, FontStyle.Regular);
                label49.Font = new Font("新細明體", 12, FontStyle.Regular);
                label44.Font = new Font("新細明體", 12, FontStyle.Regular);
                label45.Font = new Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new Font("新細明體", 12, FontStyle.Regular);
                button13.Font = new Font("新細明體", 12, FontStyle.Regular);

                groupBox5.Font = new Font("新細明體", 12, FontStyle.Regular);
                label5.Font = new Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new Font("新細明體", 12, FontStyle.Regular);
                label6.Font = new Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new Font("新細明體", 12, FontStyle.Regular);
                label13.Font = new Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new Font("新細明體", 12, FontStyle.Regular);
                label12.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label4.Font = new Font("新細明體", 12, FontStyle.Regular);

                button2.Font = new Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label48.Font = new Font("新細明體", 9, FontStyle.Regular);
                label49.Font = new Font("新細明體", 9, FontStyle.Regular);
                label44.Font = new Font("新細明體", 9, FontStyle.Regular);
                label45.Font = new Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new Font("新細明體", 9, FontStyle.Regular);
                button13.Font = new Font("新細明體", 9, FontStyle.Regular);

                groupBox5.Font = new Font("新細明體", 9, FontStyle.Regular);
                label5.Font = new Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new Font("新細明體", 9, FontStyle.Regular);
                label6.Font = new Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new Font("新細明體", 9, FontStyle.Regular);
                label13.Font = new Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new Font("新細明體", 9, FontStyle.Regular);
                label12.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label4.Font = new Font("新細明體", 9, FontStyle.Regular);

                button2.Font = new Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            // The word indices and trailing colons must stay identical to those in DefaultSet, or
            // a language change would relabel controls differently from first load.
            if (changLan == true)
            {
                label48.Text = Form1.words[160] + ":";
                label49.Text = Form1.words[161] + ":";
                label44.Text = Form1.words[162] + ":";
                label45.Text = Form1.words[163] + ":";
                label1.Text = Form1.words[164] + ":";
                button13.Text = Form1.words[165];

                groupBox5.Text = Form1.words[166];
                label5.Text = Form1.words[103];
                label8.Text = Form1.words[104];
                label7.Text = Form1.words[107];
                label6.Text = Form1.words[70];
                label11.Text = Form1.words[72];
                label10.Text = Form1.words[106];
                label13.Text = Form1.words[91];
                label2.Text = Form1.words[105];
                label9.Text = Form1.words[82];
                label12.Text = Form1.words[85];
                label3.Text = Form1.words[110];
                label4.Text = Form1.words[111];

                button2.Text = Form1.words[23];
                button3.Text = Form1.words[22];
            }
        }

        /// <summary>
        /// Sets up fonts and captions as ChangeLanguage does, then fills the controls from the
        /// settings file. The file must have at least 39 entries, because entries 24 through 38 are
        /// indexed directly and a shorter file throws IndexOutOfRangeException.
        /// </summary>
        private void DefaultSet()
        {
            if (GeneralForm.LanguageInd == 11)
            {
                label48.Font = new Font("Arial", 9, FontStyle.Regular);
                label49.Font = new Font("Arial", 9, FontStyle.Regular);
                label44.Font = new Font("Arial", 9, FontStyle.Regular);
                label45.Font = new Font("Arial", 9, FontStyle.Regular);
                label1.Font = new Font("Arial", 9, FontStyle.Regular);
                button13.Font = new Font("Arial", 9, FontStyle.Regular);

                groupBox5.Font = new Font("Arial", 9, FontStyle.Regular);
                label5.Font = new Font("Arial", 9, FontStyle.Regular);
                label8.Font = new Font("Arial", 9, FontStyle.Regular);
                label7.Font = new Font("Arial", 9, FontStyle.Regular);
                label6.Font = new Font("Arial", 9, FontStyle.Regular);
                label11.Font = new Font("Arial", 9, FontStyle.Regular);
                label10.Font = new Font("Arial", 9, FontStyle.Regular);
                label13.Font = new Font("Arial", 9, FontStyle.Regular);
                label2.Font = new Font("Arial", 9, FontStyle.Regular);
                label9.Font = new Font("Arial", 9, FontStyle.Regular);
                label12.Font = new Font("Arial", 9, FontStyle.Regular);
                label3.Font = new Font("Arial", 9, FontStyle.Regular);
                label4.Font = new Font("Arial", 9, FontStyle.Regular);

                button2.Font = new Font("Arial", 9, FontStyle.Regular);
                button3.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (GeneralForm.LanguageInd == 12)
            {
                label48.Font = new Font("新細明體", 12, FontStyle.Regular);
                label49.Font = new Font("新細明體", 12, FontStyle.Regular);
                label44.Font = new Font("新細明體", 12, FontStyle.Regular);
                label45.Font = new Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new Font("新細明體", 12, FontStyle.Regular);
                button13.Font = new Font("新細明體", 12, FontStyle.Regular);

                groupBox5.Font = new Font("新細明體", 12, FontStyle.Regular);
                label5.Font = new Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new Font("新細明體", 12, FontStyle.Regular);
                label6.Font = new Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new Font("新細明體", 12, FontStyle.Regular);
                label13.Font = new Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new Font("新細明體", 12, FontStyle.Regular);
                label12.Font = new Font("新細明體", 12, FontStyle.Regular);
                label3.Font = new Font("新細明體", 12, FontStyle.Regular);
                label4.Font = new Font("新細明體", 12, FontStyle.Regular);

                button2.Font = new Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label48.Font = new Font("新細明體", 9, FontStyle.Regular);
                label49.Font = new Font("新細明體", 9, FontStyle.Regular);
                label44.Font = new Font("新細明體", 9, FontStyle.Regular);
                label45.Font = new Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new Font("新細明體", 9, FontStyle.Regular);
                button13.Font = new Font("新細明體", 9, FontStyle.Regular);

                groupBox5.Font = new Font("新細明體", 9, FontStyle.Regular);
                label5.Font = new Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new Font("新細明體", 9, FontStyle.Regular);
                label6.Font = new Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new Font("新細明體", 9, FontStyle.Regular);
                label13.Font = new Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new Font("新細明體", 9, FontStyle.Regular);
                label12.Font = new Font("新細明體", 9, FontStyle.Regular);
                label3.Font = new Font("新細明體", 9, FontStyle.Regular);
                label4.Font = new Font("新細明體", 9, FontStyle.Regular);

                button2.Font = new Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            label48.Text = Form1.words[160] + ":";
            label49.Text = Form1.words[161] + ":";
            label44.Text = Form1.words[162] + ":";
            label45.Text = Form1.words[163] + ":";
            label1.Text = Form1.words[164] + ":";
            button13.Text = Form1.words[165];

            groupBox5.Text = Form1.words[166];
            label5.Text = Form1.words[103];
            label8.Text = Form1.words[104];
            label7.Text = Form1.words[107];
            label6.Text = Form1.words[70];
            label11.Text = Form1.words[72];
            label10.Text = Form1.words[106];
            label13.Text = Form1.words[91];
            label2.Text = Form1.words[105];
            label9.Text = Form1.words[82];
            label12.Text = Form1.words[85];
            label3.Text = Form1.words[110];
            label4.Text = Form1.words[111];

            button2.Text = Form1.words[23];
            button3.Text = Form1.words[22];

            // ReadAllLines throws if config.co is absent from the startup folder. Nothing here
            // catches that, so the exception reaches the constructor's caller.
            string[] LoadInfo = File.ReadAllLines(Application.StartupPath + FileName);

            string[] Data;
            string Line;

            // Entry 24 has the form provider,extra. The second field is shown only when the
            // provider text equals the one URL compared here. That same field is written from
            // textBox1 when it is enabled.
            Line = LoadInfo[24];
            Data = Line.Split(',');
            comboBox13.Text = Data[0];
            if (comboBox13.Text == "http://www.clickatell.com/")
            {
                textBox1.Visible = true;
                textBox1.Text = Data[1];
            }

            Line = LoadInfo[25];
            Data = Line.Split(',');
            textBox8.Text = Data[0];
            // Entry 25 has the form user,encryptedPassword. DeCode needs the second field to be
            // valid Base64 of DES output, so an empty or hand-edited value throws here.
            textBox6.Text = DeCode(Data[1]);

            Line = LoadInfo[26];
            // Entry 26 is taken whole, without splitting, so commas in it are kept.
            textBox7.Text = Line;

            Line = LoadInfo[27];
            Data = Line.Split(',');
            // Entries 27–38 each hold a flag and a text value. Only the exact string "True" ticks
            // the box; anything else leaves the designer's default state, not an explicit false.
            // Split keeps every comma-separated field, so a text containing a comma is cut at its
            // first comma when shown.
            if (Data[0] == "True")
            {
                checkBox2.Checked = true;
            }
            textBox15.Text = Data[1];

            Line = LoadInfo[28];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox3.Checked = true;
            }
            textBox16.Text = Data[1];

            Line = LoadInfo[29];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox4.Checked = true;
            }
            textBox17.Text = Data[1];


            Line = LoadInfo[30];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox27.Checked = true;
            }
            textBox20.Text = Data[1];

            Line = LoadInfo[31];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox26.Checked = true;
            }
            textBox19.Text = Data[1];

            Line = LoadInfo[32];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox25.Checked = true;
            }
            textBox18.Text = Data[1];


            Line = LoadInfo[33];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox30.Checked = true;
            }
            textBox30.Text = Data[1];

            Line = LoadInfo[34];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox29.Checked = true;
            }
            textBox22.Text = Data[1];

            Line = LoadInfo[35];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox32.Checked = true;
            }
            textBox32.Text = Data[1];



            Line = LoadInfo[36];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox1.Checked = true;
            }
            textBox2.Text = Data[1];

            Line = LoadInfo[37];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox28.Checked = true;
            }
            textBox21.Text = Data[1];

            Line = LoadInfo[38];
            Data = Line.Split(',');
            if (Data[0] == "True")
            {
                checkBox31.Checked = true;
            }
            textBox31.Text = Data[1];

        }

        /// <summary>
        /// Scale is horizontal DPI over 96: for example, 144 dpi gives 1.5, so the form height
        /// becomes 795 and groupBox5 becomes 490. Convert.ToInt16 on a float rounds halves to even,
        /// so 490.5 becomes 490.
        /// </summary>
        private void Position()
        {
            Graphics dpiGraphics = this.CreateGraphics();
            float Xdpi = dpiGraphics.DpiX;
            // The Graphics object is only needed for its DpiX value, so it is disposed right after
            // reading it.
            dpiGraphics.Dispose();
            float screenScale = Convert.ToSingle(Xdpi / 96d);
            this.Height = Convert.ToInt16(530 * screenScale);
            groupBox5.Height = Convert.ToInt16(327 * screenScale);
            // Both buttons get the same Top. ChangeLocation repositions them again when the form
            // loads, so these values last only until the Load event.
            button2.Top = Convert.ToInt16((this.Height - 68) * screenScale);
            button3.Top = Convert.ToInt16((this.Height - 68) * screenScale);
        }

        /// <summary>
        /// Item index 2 is the only choice that enables the extra field textBox1. button13_Click
        /// and button3_Click rely on this: they test textBox1.Enabled to decide whether that field
        /// is saved.
        /// </summary>
        private void comboBox13_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox13.SelectedIndex == 2)
            {
                textBox1.Enabled = true;
            }
            else
            {
                textBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Sends a test message through SMSTo.exe. It first saves entries 24–26 so the file matches
        /// what is being tested; the flag entries 27–38 are left untouched until Save. The call
        /// blocks the UI thread until the child process closes its output.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            string Result;
            // Stops before anything is written when the password is empty.
            if (textBox6.Text == "")
            {
                MessageBox.Show("Please insert password!");
                return;
            }
            textBox4.Text = "Testing";
            //寄送測試SMS
            string[] LoadInfo = File.ReadAllLines(Application.StartupPath + FileName);
            if (textBox1.Enabled)
            {
                LoadInfo[24] = comboBox13.Text + "," + textBox1.Text;
            }
            else
            {
                LoadInfo[24] = comboBox13.Text + ",";
            }
            LoadInfo[25] = textBox8.Text + "," + EnCode(textBox6.Text);
            LoadInfo[26] = textBox7.Text;

            // The provider settings are written back even when the test fails afterwards.
            File.WriteAllLines(Application.StartupPath + FileName, LoadInfo);

            Process p = new Process();
            string strInput = "";
            // Arguments are: selected index, quoted user, quoted encrypted password, the bare word
            // Test, and quoted textBox7. Index 2 adds quoted textBox1 as a sixth argument. For
            // example, index 0 with user ab gives 0 "ab" "<base64>" Test "<text>".
            if (comboBox13.SelectedIndex == 2) ///clickatell
            {
                strInput = System.Convert.ToString(comboBox13.SelectedIndex) + " " + QuoteArgument(textBox8.Text) + " " + QuoteArgument(EnCode(textBox6.Text)) + " " + "Test " + QuoteArgument(textBox7.Text) + " " + QuoteArgument(textBox1.Text);
            }
            else
            {
                strInput = System.Convert.ToString(comboBox13.SelectedIndex) + " " + QuoteArgument(textBox8.Text) + " " + QuoteArgument(EnCode(textBox6.Text)) + " " + "Test " + QuoteArgument(textBox7.Text);
            }

            try
            {
                p.StartInfo.FileName = Path.Combine(Application.StartupPath, "SMSTo.exe");
                p.StartInfo.Arguments = strInput;
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed, and
                // CreateNoWindow keeps the console hidden.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // ReadToEnd returns only when the child closes stdout. Success is judged by
                // whether "OK" appears anywhere in the output. The output is otherwise discarded.
                Result = p.StandardOutput.ReadToEnd();
                if (Result.IndexOf("OK") == -1)
                {
                    MessageBox.Show(Form1.words[167], Form1.words[176]);
                }
                else
                {
                    MessageBox.Show(Form1.words[168], Form1.words[176]);
                }
            }
            catch
            {
                MessageBox.Show(Form1.words[167], Form1.words[176]);
            }
            finally
            {
                // Close releases the process handle and the redirected stream whether or not the
                // start succeeded.
                p.Close();
            }
        }

        /// <summary>
        /// Wraps a value in double quotes using the Windows command-line escaping rules. A
        /// backslash run is doubled, plus one more backslash, only before a quote, and it is
        /// doubled at the end before the closing quote. Other backslashes are kept as they are. For
        /// example, a"b becomes "a\"b", a\"b becomes "a\\\"b", and C:\d\ becomes "C:\d\\". Null is
        /// treated as empty and gives "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = "";
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                // Backslashes are counted rather than written, because how many to emit depends on
                // the character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Encrypts with DES using the provider's default CBC mode and PKCS7 padding, with a fixed
        /// 8-byte key and IV. The same input therefore always gives the same output, which DeCode
        /// reverses. Padding always adds 1–8 bytes: "abc" (3 UTF-8 bytes) becomes 8 bytes, or 12
        /// Base64 characters, and an empty string also becomes 8 bytes.
        /// </summary>
        public string EnCode(string EnString)
        {
            /// 定義金鑰
            byte[] DesKey = Encoding.ASCII.GetBytes("KEY_HERE");
            /// 初始化向量
            byte[] IV = Encoding.ASCII.GetBytes("IV_HERE_");
            /// 取得位元陣列
            byte[] Source = Encoding.UTF8.GetBytes(EnString);
            /// .Net內建的DES加密類別
            DESCryptoServiceProvider objDESCrypto = new DESCryptoServiceProvider();
            /// 取得加密器
            ICryptoTransform objTransform = objDESCrypto.CreateEncryptor(DesKey, IV);
            /// 加密
            byte[] Temp = objTransform.TransformFinalBlock(Source, 0, Source.Length);
            // Base64 output contains no commas, so it can sit safely as the second comma-separated
            // field of entry 25.
            return Convert.ToBase64String(Temp);
        }
        /// <summary>
        /// Reverses EnCode with the same key, IV, mode and padding. Input that is not Base64 throws
        /// FormatException. Ciphertext whose length is not a multiple of 8, or whose padding does
        /// not check out, throws CryptographicException.
        /// </summary>
        public string DeCode(string DeString)
        {
            /// 定義金鑰
            byte[] DesKey = Encoding.ASCII.GetBytes("KEY_HERE");
            /// 初始化向量
            byte[] IV = Encoding.ASCII.GetBytes("IV_HERE_");
            /// 取得位元陣列
            byte[] Source = Convert.FromBase64String(DeString);
            /// .Net內建的DES加密類別
            DESCryptoServiceProvider objDESCrypto = new DESCryptoServiceProvider();
            /// 取得解密器
            ICryptoTransform objTransform = objDESCrypto.CreateDecryptor(DesKey, IV);
            /// 解秘
            byte[] Temp = objTransform.TransformFinalBlock(Source, 0, Source.Length);
            /// 傳回解密結果
            /// 8-bit Unicode Transformation Format
            return Encoding.UTF8.GetString(Temp);
        }
        /// <summary>
        /// Closes without writing; only changes already written by a test run remain in the file.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves every SMS entry, 24 to 38, back into the file. The order is: read the whole file,
        /// replace entries 24–38, write the whole file, notify over netConnect, then close. Every
        /// other entry is written back unchanged. The notice is sent only after the file is
        /// written.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            string[] LoadInfo = File.ReadAllLines(Application.StartupPath + FileName);
            if (textBox1.Enabled)
            {
                LoadInfo[24] = comboBox13.Text + "," + textBox1.Text;
            }
            else
            {
                LoadInfo[24] = comboBox13.Text + ",";
            }
            // A blank password is still encrypted and saved here, unlike in the test path, which
            // rejects it.
            LoadInfo[25] = textBox8.Text + "," + EnCode(textBox6.Text);
            LoadInfo[26] = textBox7.Text;

            // Each flag entry is written as True or False, a comma, then the text, which is
            // exactly what DefaultSet parses back.
            if (checkBox2.Checked == true)
            {
                LoadInfo[27] = "True," + textBox15.Text;
            }
            else
            {
                LoadInfo[27] = "False," + textBox15.Text;
            }

            if (checkBox3.Checked == true)
            {
                LoadInfo[28] = "True," + textBox16.Text;
            }
            else
            {
                LoadInfo[28] = "False," + textBox16.Text;
            }

            if (checkBox4.Checked == true)
            {
                LoadInfo[29] = "True," + textBox17.Text;
            }
            else
            {
                LoadInfo[29] = "False," + textBox17.Text;
            }


            if (checkBox27.Checked == true)
            {
                LoadInfo[30] = "True," + textBox20.Text;
            }
            else
            {
                LoadInfo[30] = "False," + textBox20.Text;
            }
            if (checkBox26.Checked == true)
            {
                LoadInfo[31] = "True," + textBox19.Text;
            }
            else
            {
                LoadInfo[31] = "False," + textBox19.Text;
            }
            if (checkBox25.Checked == true)
            {
                LoadInfo[32] = "True," + textBox18.Text;
            }
            else
            {
                LoadInfo[32] = "False," + textBox18.Text;
            }

            if (checkBox30.Checked == true)
            {
                LoadInfo[33] = "True," + textBox30.Text;
            }
            else
            {
                LoadInfo[33] = "False," + textBox30.Text;
            }
            if (checkBox29.Checked == true)
            {
                LoadInfo[34] = "True," + textBox22.Text;
            }
            else
            {
                LoadInfo[34] = "False," + textBox22.Text;
            }
            if (checkBox32.Checked == true)
            {
                LoadInfo[35] = "True," + textBox32.Text;
            }
            else
            {
                LoadInfo[35] = "False," + textBox32.Text;
            }



            if (checkBox1.Checked == true)
            {
                LoadInfo[36] = "True," + textBox2.Text;
            }
            else
            {
                LoadInfo[36] = "False," + textBox2.Text;
            }
            if (checkBox28.Checked == true)
            {
                LoadInfo[37] = "True," + textBox21.Text;
            }
            else
            {
                LoadInfo[37] = "False," + textBox21.Text;
            }
            if (checkBox31.Checked == true)
            {
                LoadInfo[38] = "True," + textBox31.Text;
            }
            else
            {
                LoadInfo[38] = "False," + textBox31.Text;
            }

            File.WriteAllLines(Application.StartupPath + FileName, LoadInfo);
            // Raises NullReferenceException if UseNet was never called. By then the file has
            // already been written, so the settings are saved but no notice goes out.
            netConnect.ClientSendCommand("SMS Setting Change");
            this.Close();
        }

        /// <summary>
        /// The argument must be a NetClient; the cast throws InvalidCastException for any other
        /// type. It is kept for the notice sent by button3_Click.
        /// </summary>
        public void UseNet(object o)
        {
            netConnect = (NetClient)o;
        }

        /// <summary>
        /// Layout is done at Load rather than in the constructor, so it uses the sizes already set
        /// by Position.
        /// </summary>
        private void SMSSettingForm_Load(object sender, EventArgs e)
        {
            ChangeLocation();
        }

        private void ChangeLocation()
        {
            // Spreads ten equal-height rows, from checkBox4 to checkBox31, down groupBox5. Row k,
            // counting from 0, sits at offset*(k+2)+height*k. For example, a group height of 327
            // and a row height of 17 give (327-170)/12 = 13, which places the rows at 26, 56, 86
            // and so on down to 296. checkBox2 and checkBox3 are not moved.
            int locOffset = (groupBox5.Height - checkBox4.Height * 10) / 12;
            checkBox4.Location = new Point(checkBox4.Location.X, locOffset * 2);
            checkBox27.Location = new Point(checkBox27.Location.X, locOffset * 3 + checkBox4.Height);
            checkBox26.Location = new Point(checkBox26.Location.X, locOffset * 4 + checkBox4.Height * 2);
            checkBox25.Location = new Point(checkBox25.Location.X, locOffset * 5 + checkBox4.Height * 3);
            checkBox30.Location = new Point(checkBox30.Location.X, locOffset * 6 + checkBox4.Height * 4);
            checkBox29.Location = new Point(checkBox29.Location.X, locOffset * 7 + checkBox4.Height * 5);
            checkBox32.Location = new Point(checkBox32.Location.X, locOffset * 8 + checkBox4.Height * 6);
            checkBox1.Location = new Point(checkBox1.Location.X, locOffset * 9 + checkBox4.Height * 7);
            checkBox28.Location = new Point(checkBox28.Location.X, locOffset * 10 + checkBox4.Height * 8);
            checkBox31.Location = new Point(checkBox31.Location.X, locOffset * 11 + checkBox4.Height * 9);

            // Labels sit 4 px above their checkbox row and the text boxes 2 px above, so their
            // baselines line up with the checkbox captions.
            label5.Location = new Point(label5.Location.X, checkBox4.Location.Y - 4);
            label8.Location = new Point(label8.Location.X, checkBox27.Location.Y - 4);
            label7.Location = new Point(label7.Location.X, checkBox26.Location.Y - 4);
            label6.Location = new Point(label6.Location.X, checkBox25.Location.Y - 4);
            label11.Location = new Point(label11.Location.X, checkBox30.Location.Y - 4);
            label10.Location = new Point(label10.Location.X, checkBox29.Location.Y - 4);
            label13.Location = new Point(label13.Location.X, checkBox32.Location.Y - 4);
            label2.Location = new Point(label2.Location.X, checkBox1.Location.Y - 4);
            label9.Location = new Point(label9.Location.X, checkBox28.Location.Y - 4);
            label12.Location = new Point(label12.Location.X, checkBox31.Location.Y - 4);

            textBox17.Location = new Point(textBox17.Location.X, checkBox4.Location.Y - 2);
            textBox20.Location = new Point(textBox20.Location.X, checkBox27.Location.Y - 2);
            textBox19.Location = new Point(textBox19.Location.X, checkBox26.Location.Y - 2);
            textBox18.Location = new Point(textBox18.Location.X, checkBox25.Location.Y - 2);
            textBox30.Location = new Point(textBox30.Location.X, checkBox30.Location.Y - 2);
            textBox22.Location = new Point(textBox22.Location.X, checkBox29.Location.Y - 2);
            textBox32.Location = new Point(textBox32.Location.X, checkBox32.Location.Y - 2);
            textBox2.Location = new Point(textBox2.Location.X, checkBox1.Location.Y - 2);
            textBox21.Location = new Point(textBox21.Location.X, checkBox28.Location.Y - 2);
            textBox31.Location = new Point(textBox31.Location.X, checkBox31.Location.Y - 2);

            Graphics dpiGraphics = this.CreateGraphics();
            float Xdpi = dpiGraphics.DpiX;
            dpiGraphics.Dispose();
            float screenScale = Convert.ToSingle(Xdpi / 96d);
            // This centres the buttons in the gap below groupBox5. The integer division happens
            // before the DPI factor is applied. For example, a client height of 500, a group
            // bottom of 400 and a button height of 23 give 77/2 = 38; at scale 1 the buttons land
            // at 438.
            int btnOffset = Convert.ToInt16((ClientSize.Height - (groupBox5.Height + groupBox5.Location.Y) - button3.Height) / 2 * screenScale);

            button3.Location = new Point(button3.Location.X, groupBox5.Height + groupBox5.Location.Y + btnOffset);
            // button2 copies button3's vertical position, so the pair stays on one row.
            button2.Location = new Point(button2.Location.X, button3.Location.Y);
        }
    }
}
