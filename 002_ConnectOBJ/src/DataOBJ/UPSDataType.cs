/*
 * Holds one UPS's latest readings, ratings and identity text, parsed from text replies. Readings
 * and events are written to an OLE DB database through the conn and MyTableName members of
 * DataCenter. Each Receive method acts only on the "Q1" port tag and on frames that pass its shape
 * checks; other input leaves the fields as they were. A float.Parse failure propagates to the
 * caller after some fields may already be set. Values are stored raw, and BatVoltage and
 * Temperature convert on read. AddToBank therefore logs the battery percentage but the raw
 * temperature.
 */
using System;
using System.Linq;
using System.Data.OleDb;

namespace DataOBJ
{
    class UPSDataType : DataCenter
    {
        //輸入電壓
        private float M_InVoltage = 0.0f;
        //故障電壓
        private float M_FVoltage = 0.0f;
        //輸出電壓
        private float M_OutVoltage = 0.0f;
        //輸出電流
        private float M_OutCurrent = 0.0f;
        //頻率
        private float M_Frequency = 0.0f;  
        //電池電量
        private float M_BatVoltage = 0.0f;
        /// <summary>
        /// Percentage from the last BatVoltage read; every read of the getter rewrites it.
        /// </summary>
        private float M_BatVoltageP = 0.0f;
        //機器溫度
        private float M_Temperature = 0.0f;
        //市電狀態
        private bool M_Utility = false;
        //低電壓
        private bool M_BatLow = false;
        //旁路模式
        private bool M_ByPass = false;
        //UPS故障
        private bool M_UPSFailed = false;
        //UPS類型為後備式UPS
        private bool M_UPStype = false;
        //啟動電池測試
        private bool M_TestProgress = false;
        //關閉模式
        private bool M_ShutdownActive= false;
        //蜂鳴聲
        private bool M_Beep = false;
        /// <summary>
        /// When false, Temperature reads back as 1.8*t+32 (Celsius to Fahrenheit). ClearData leaves
        /// this flag unchanged.
        /// </summary>
        public bool TcOrTF = true;

        //額定電壓
        private float M_RatingVoltage = 0.0f;
        //額定輸出電流
        private float M_RatingCurrent = 0.0f;
        //額定電壓
        private float M_RatingBatVoltage = 0.0f;
        //額定頻率
        private float M_RatingFrequency = 0.0f;

        /// <summary>
        /// Count of 12 V blocks; the BatVoltage getter sets it from RatingBatVoltage.
        /// </summary>
        private float MonOfBat=0.0f;

        private string M_CompanyName = "";
        private string M_UPSModel = "";
        private string M_UPSVersion = "";

        public UPSDataType(int Index) {
            InitDataBase(Index);
        }

        public float InVoltage  {
            get {
                return M_InVoltage;
            }
            set {
                M_InVoltage = value;
            }
        }
        public float FVoltage {
            get {
                return M_FVoltage;
            }
            set {
                M_FVoltage = value;
            }
        }
        public float OutVoltage {
            get {
                return M_OutVoltage;
            }
            set {
                M_OutVoltage = value;
            }
        }
        public float OutCurrent {
            get {
                return M_OutCurrent;
            }
            set {
                M_OutCurrent = value;
            }
        }
        public float Frequency {
            get {
                return M_Frequency;
            }
            set {
                M_Frequency = value;
            }
        }
        public float BatVoltage {
            get {
                //compute battery %
                
                if (!UPStype)
                {
                    // Treats the stored value as volts per cell. The range 1.67..2.21 maps to
                    // 0..90 after truncation; above 2.21 gives 100 and below 1.67 gives 0.
                    // Example: 1.94 gives 0.5*90+0.45 = 45.45, truncated to 45.
                    M_BatVoltageP = (int)((M_BatVoltage - 1.67f) / (2.21f - 1.67f) * (100f - 10f) + 0.45f);
                    if (M_BatVoltage > 2.21) M_BatVoltageP = 100f;
                    if (M_BatVoltage < 1.67) M_BatVoltageP = 0f;
                }
                else
                {
                    // Splits the voltage across 12 V blocks. A rating under 12 V gives 0 blocks,
                    // and the getter returns 0 instead of dividing by zero. Example: a rating of
                    // 24 gives 2 blocks, so 23.3 V is 11.65 per block. That yields
                    // (1.65/3.3)*91+0.45 = 45.95, truncated to 45, and 13.3 per block yields 91.
                    MonOfBat = (int)(RatingBatVoltage / 12);
                    if (MonOfBat == 0) return 0.0f;
                    M_BatVoltageP = (int)(((M_BatVoltage / MonOfBat) - 10f) / (13.3 - 10f) * (100 - 9) + 0.45f);
                    if (M_BatVoltage / MonOfBat > 13.3f) M_BatVoltageP = 100f;
                    if (M_BatVoltage / MonOfBat < 10f) M_BatVoltageP = 0f;
                }
                // A failed UPS reads as 0, but the computed percentage is still stored in
                // M_BatVoltageP.
                if (UPSFailed)
                    return 0.0f;
                else
                    return M_BatVoltageP; 
            }
            set {
                M_BatVoltage = value;
            }
        }
        /// <summary>
        /// Example: with TcOrTF false, a stored 25 reads as 77.
        /// </summary>
        public float Temperature {
            get {
                if (TcOrTF)
                    return M_Temperature;
                else
                    return (1.8f*M_Temperature + 32f);
            }
            set {
                M_Temperature = value;
            }
        }
        public bool Utility {
            get {
                return M_Utility;
            }
            set {
                M_Utility = value;
            }
        }
        public bool BatLow {
            get {
                return M_BatLow;
            }
            set {
                M_BatLow=value;
            }
        }
        public bool ByPass {
            get {
                return M_ByPass;
            }
            set {
                M_ByPass = value;
            }
        }

        public bool UPSFailed {
            get {
                return M_UPSFailed;
            }
            set {
                M_UPSFailed = value;
            }
        }

        public bool UPStype
        {
            get
            {
                return M_UPStype;
            }
            set
            {
                M_UPStype = value;
            }
        }

        public bool TestProgress {
            get {
                return M_TestProgress;
            }
            set {
                M_TestProgress = value;
            }
        }

        public bool ShutdownActive {
            get {
                return M_ShutdownActive;
            }
            set {
                M_ShutdownActive = value;
            }
        }

        public bool Beep {
            get {
                return M_Beep;
            }
            set {
                M_Beep = value;
            }
        }

        /// <summary>
        /// The rating and identity properties are read-only; only ReceiveToRating,
        /// ReceiveToInformation and ClearData change them.
        /// </summary>
        public float RatingVoltage {
            get {
                return M_RatingVoltage;
            } 
        } 
        public float RatingCurrent {
            get {
                return M_RatingCurrent;
            } 
        } 
        public float RatingBatVoltage {
            get {
                return M_RatingBatVoltage;
            } 
        } 
        public float RatingFrequency {
            get {
                return M_RatingFrequency;
            } 
        } 

        public string CompanyName {
            get {
                return M_CompanyName;
            }
        }

        public string UPSModel {
            get {
                return M_UPSModel;
            }
        }

        public string UPSVersion {
            get {
                return M_UPSVersion;
            }
        }

        /// <summary>
        /// The OLE DB provider binds parameters by position, not name, so the Add calls must stay
        /// in placeholder order. The date goes in as formatted text, Load takes OutCurrent and
        /// BatteryCapacious takes the percentage from the getter. Temperature uses M_Temperature
        /// directly, so the stored value ignores TcOrTF.
        /// </summary>
        public override void AddToBank() {
            String MYsql = "Insert Into [" + MyTableName +
                "] ([date]" +
                ",[InputVoltage]" +
                ",[OutputVoltage]" +
                ",[Load]" +
                ",[Frequency]" +
                ",[BatteryCapacious]" +
                ",[Temperature])" +
                " Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)";
            OleDbCommand myCommand = new OleDbCommand(MYsql, conn);
            myCommand.Parameters.Add(new OleDbParameter("@date", OleDbType.DBTimeStamp));
            myCommand.Parameters.Add(new OleDbParameter("@INV", OleDbType.Single));
            myCommand.Parameters.Add(new OleDbParameter("@OUTV", OleDbType.Single));
            myCommand.Parameters.Add(new OleDbParameter("@LOAD", OleDbType.Single));
            myCommand.Parameters.Add(new OleDbParameter("@FREQ", OleDbType.Single));
            myCommand.Parameters.Add(new OleDbParameter("@BAT", OleDbType.Single));
            myCommand.Parameters.Add(new OleDbParameter("@TEMP", OleDbType.Single));
            myCommand.Parameters["@date"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            myCommand.Parameters["@INV"].Value = InVoltage;
            myCommand.Parameters["@OUTV"].Value = OutVoltage;
            myCommand.Parameters["@LOAD"].Value = OutCurrent;
            myCommand.Parameters["@FREQ"].Value = Frequency;
            myCommand.Parameters["@BAT"].Value = BatVoltage;
            myCommand.Parameters["@TEMP"].Value = M_Temperature;
            // Any insert error is caught and dropped; the row is lost and the caller gets no
            // signal.
            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch { }
        }

        /// <summary>
        /// Writes one row to AllEvent; the int Index is passed through a Single parameter.
        /// </summary>
        public override void AddEventToBank(String MachineName,int Index) {
            String MYsql = "Insert Into [AllEvent] ([Date],[MachineName],[EventIndex]) Values(@date,@MachN,@EventI)";
            OleDbCommand myCommand = new OleDbCommand(MYsql, conn);
            myCommand.Parameters.Add(new OleDbParameter("@date", OleDbType.DBTimeStamp));
            myCommand.Parameters.Add(new OleDbParameter("@MachN", OleDbType.VarChar));
            myCommand.Parameters.Add(new OleDbParameter("@EventI", OleDbType.Single));
            myCommand.Parameters["@date"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            myCommand.Parameters["@MachN"].Value = MachineName;
            myCommand.Parameters["@EventI"].Value = Index;
            try {
                myCommand.ExecuteNonQuery();
            } catch { }
        }

        public override void ReceiveToData(String Receive, String ConnPort) {
            if (Receive == null) return;
            if (ConnPort == "Q1")
            {
                // Accepts only a 47-character reply with "(" first, a space at index 6 and "\r"
                // last.
                if (Receive.Length == 47
                    && Receive.Substring(0, 1) == "("
                    && Receive.Substring(6, 1) == " "
                    && Receive.Substring(46, 1) == "\r")
                {
                    // Dropping "(" but keeping "\r" leaves 8 space-separated fields, and field 7
                    // is eight flag characters followed by "\r". A doubled space creates an empty
                    // field and shifts every later index.
                    Receive = Receive.Substring(1, 46);
                    String[] ResArray = Receive.Split(" ".ToCharArray());
                    InVoltage = float.Parse(ResArray[0]);
                    FVoltage = float.Parse(ResArray[1]);
                    OutVoltage = float.Parse(ResArray[2]);
                    OutCurrent = float.Parse(ResArray[3]);
                    Frequency = float.Parse(ResArray[4]);
                    Temperature = float.Parse(ResArray[6]);
                    // Each flag is true only when its character is "1".
                    Utility = ResArray[7].Substring(0, 1) == "1";
                    BatLow = ResArray[7].Substring(1, 1) == "1";
                    ByPass = ResArray[7].Substring(2, 1) == "1";
                    UPSFailed = ResArray[7].Substring(3, 1) == "1";
                    UPStype = ResArray[7].Substring(4, 1) == "1";
                    TestProgress = ResArray[7].Substring(5, 1) == "1";
                    ShutdownActive = ResArray[7].Substring(6, 1) == "1";
                    Beep = ResArray[7].Substring(7, 1) == "1";
                    // Field 5 is stored raw; the percentage appears only when BatVoltage is read.
                    BatVoltage = float.Parse(ResArray[5]);

                }
            }
            else if (ConnPort == "JBUS")
            {
            }
        }

        public void ReceiveToRating(String Receive, String ConnPort)
        {
            if (Receive == null) return;
            if (ConnPort == "Q1")
            {
                // Accepts only replies that start with "#" and whose first "\r" is at index 21.
                if (Receive.IndexOf ("#")==0
                    && Receive.IndexOf ("\r")==21)
                {
                    Receive = Receive.Substring(1,Receive.Length-1);
                    String[] ResArray = Receive.Split(" ".ToCharArray());
                    // An empty first field, as a space right after "#" would give, yields 0 rather
                    // than a parse exception. The other fields have no such guard, and fewer than
                    // four fields throws IndexOutOfRangeException. ResArray[3] keeps trailing text
                    // such as "\r", which float.Parse accepts as trailing white space.
                    if (ResArray[0] == "" || ResArray[0] == null)
                    {
                        M_RatingVoltage = 0f;
                    }
                    else
                    {
                        M_RatingVoltage = float.Parse(ResArray[0]); 
                    }
                    M_RatingCurrent = float.Parse(ResArray[1]);
                    M_RatingBatVoltage = float.Parse(ResArray[2]);
                    M_RatingFrequency = float.Parse(ResArray[3]);

                }
            }
            else if (ConnPort == "JBUS")
            {
            }
        }

        public void ReceiveToInformation(String Receive, String ConnPort)
        {
            if (Receive == null) return;
            if (ConnPort == "Q1")
            {
                if (Receive.IndexOf("#") == 0
                    && Receive.IndexOf("\r") != -1)
                {
                    // Fixed-width form: spaces at 16 and 27 mark columns 1..15, 17..26 and 28..37.
                    // Replace strips every space, including inner ones, so "AB CD" becomes "ABCD".
                    if(Receive.Length >= 38
                        && Receive.Substring(16,1)==" "
                        && Receive.Substring (27,1)==" ")
                     {
                         M_CompanyName = Receive.Substring(1, 15)
                             .Replace(" ", "");
                         M_UPSModel = Receive.Substring(17, 10)
                             .Replace(" ", "");
                         M_UPSVersion = Receive.Substring(28, 10)
                             .Replace(" ", "");
                     }
                    else
                     {
                         // The fallback assumes "\r" is the last character and drops it along with
                         // "#". It then splits on single spaces and takes the first three tokens,
                         // so fewer than three throws.
                         Receive = Receive.Substring(1, Receive.Length - 2);
                         String[] ResArray = Receive.Split(" ".ToCharArray());
                         M_CompanyName = ResArray[0];
                         M_UPSModel = ResArray[1];
                         M_UPSVersion = ResArray[2];
                     }
                }
            }
            else if (ConnPort == "JBUS")
            {
            }
        }
        /// <summary>
        /// Resets every private field, including ratings and identity strings; only the public
        /// TcOrTF keeps its value.
        /// </summary>
        public void ClearData()
        {
            M_InVoltage=0.0f;
            M_FVoltage=0.0f;
            M_OutVoltage=0.0f;
            M_OutCurrent=0.0f;
            M_Frequency=0.0f;
            M_BatVoltage=0.0f;
            M_BatVoltageP = 0.0f;
            M_Temperature = 0.0f;
            M_Utility=false;
            M_BatLow=false;
            M_ByPass=false;
            M_UPSFailed=false;
            M_UPStype=false;
            M_TestProgress=false;
            M_ShutdownActive=false;
            M_Beep=false;
            M_RatingVoltage=0.0f;
            M_RatingCurrent=0.0f;
            M_RatingBatVoltage=0.0f;
            M_RatingFrequency=0.0f;
            MonOfBat = 0.0f;
            M_CompanyName = "";
            M_UPSModel = "";
            M_UPSVersion = "";
        }
    }
}
