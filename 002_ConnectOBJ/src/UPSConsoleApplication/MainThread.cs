/*
 * Polls up to four UPS units over a serial or USB link, or, when the configured host is not the
 * local address, consumes readings relayed by another instance instead. A one-shot 600 ms timer
 * drives t1_Tick through a TestCon, SendByte and ReceiveByte state machine. MakeSendByte builds
 * each request, and every reply is checked by its length and marker bytes, smoothed by the noise
 * filters, stored per unit and forwarded to the GUI socket and the remote server as "M<n>,..."
 * strings. Changes in the status flags become logged events, mail and SMS alerts run as helper
 * processes, UPS shutdown commands and OS shutdown countdowns. Settings come from config.co,
 * schedules from a database table checked once a minute, and old records are purged once a day
 * when purging is enabled. MachineIndex, States1, TmpCount and ErrorCount carry over between ticks
 * and decide which unit and which request come next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Threading;
using System.Management;
using Microsoft.Win32;

using DataOBJ;
using Net;
using ConnectOBJ;

using System.Diagnostics;

namespace UPSConsoleApplication
{
    /// <summary>
    /// Holds all of the polling state. Constructing it reads the config and creates the device
    /// link; manage must then be called once to start the sockets, the remote thread and the timer.
    /// After that every piece of work runs from t1_Tick or from the link's connect and disconnect
    /// events.
    /// </summary>
    class MainThread
    {
        /// <summary>
        /// Install folder returned by SearchPath. The config file path, the schedule database path
        /// and the helper executables are all built from it. ReadConfig and ReadSetting refresh it
        /// each time they run.
        /// </summary>
        private string PrePath = "";
        /// <summary>
        /// Appended directly to PrePath, so its leading backslash supplies the separator between
        /// the folder and the file name.
        /// </summary>
        private string ConfigPath = @"\config.co";
        /// <summary>
        /// Builds JBUS request frames and checks JBUS replies. GetSendData holds the frame that
        /// ArrayToByte produced last, and that frame is what the SendByte step hands to the
        /// connection.
        /// </summary>
        private CommunicationProtocal.JBus MyJBus = new CommunicationProtocal.JBus();
        /// <summary>
        /// Register address for the current JBUS request. MakeSendByte computes it from the frame
        /// it just built, and ReceiveByte passes it with the reply to ReceiveCheckData.
        /// </summary>
        private long MemAddress;
        /// <summary>
        /// Tick count (100 ns units) of the last AddToBank round. It starts at 0, so the first tick
        /// that passes the other store conditions always stores.
        /// </summary>
        protected long LastAddBaseTime;
        /// <summary>
        /// Date of the last DBClear run. It starts at DateTime's default value, so the first tick
        /// with purging enabled always runs a purge.
        /// </summary>
        protected DateTime LastClearDBTime;
        /// <summary>
        /// Current device link: a USBCLASS or an RS232 object, chosen by the port field of the
        /// first machine row. One link is shared by every unit when MachineIndex advances.
        /// changeSetting disconnects it and builds a new one.
        /// </summary>
        protected DeviceClass ConnOBJ;

        /// <summary>
        /// Data stores for units 1 to 4, always read as MachineData(MachineIndex - 1). MachineData0
        /// also receives every AddEventToBank call for all units; the machine name passed with each
        /// call tells the units apart.
        /// </summary>
        protected UPSDataType MachineData0;
        protected UPSDataType MachineData1;
        protected UPSDataType MachineData2;
        protected UPSDataType MachineData3;

        /// <summary>
        /// Seconds between AddToBank rounds. With the default of 1, a round needs more than 1 *
        /// TimeSpan.TicksPerSecond = 10,000,000 ticks since LastAddBaseTime.
        /// </summary>
        protected int M_AddBaseTime = 1;
        /// <summary>
        /// Exposes the store interval. t1_Tick reads the backing field on every tick, so a new
        /// value counts from the next comparison.
        /// </summary>
        public int AddBaseTime
        {
            get
            {
                return M_AddBaseTime;
            }
            set
            {
                M_AddBaseTime = value;
            }
        }

        private string[] AllSettingData;
        /// <summary>
        /// Machine count kept as text and converted with Convert.ToInt16 wherever a number is
        /// needed. NextMachine wraps MachineIndex back to 1 once it passes this count.
        /// </summary>
        private string MachineCount = "1";
        /// <summary>
        /// Label "Machine1" to "Machine4" passed to AddEventToBank. Most event paths reassign it
        /// from MachineIndex, or from the prefix of the remote message, right before they log.
        /// </summary>
        private string MachineName;
        /// <summary>
        /// 1-based index of the unit being polled. Every per-unit array in this class is read at
        /// MachineIndex - 1.
        /// </summary>
        private int MachineIndex = 1;

        //------------------------------2012/05/11
        private string[,] ConfigData;//config.co資料
        /// <summary>
        /// One flag per unit: set true by a valid status reply and false after repeated receive
        /// failures. ReadConfig reallocates it to MachineCount entries.
        /// </summary>
        private bool[] ConnectStatus;//機器連線狀態紀錄 是真代表已經連線
        //------------------------------2012/05/11

        private System.Timers.Timer t1 = new System.Timers.Timer();
        /// <summary>
        /// Battery-low OS shutdown countdown. A battery-low event arms it with the configured
        /// minutes and stops the power-failure countdown if that one is running, so the battery-low
        /// minutes then decide when OSShutdown runs.
        /// </summary>
        private System.Timers.Timer OSShutdownBatteryLowTimer = new System.Timers.Timer();
        /// <summary>
        /// Power-failure OS shutdown countdown. A power-failure event arms it. On power restore it
        /// is stopped always in remote mode, and in local mode only when AllSettingData[44] is
        /// "True".
        /// </summary>
        private System.Timers.Timer OSShutdownPowerFailueTimer = new System.Timers.Timer();

        /// <summary>
        /// Current step of the device state machine. It starts at TestCon, so the first tick probes
        /// the link before any request is sent.
        /// </summary>
        private StageName stage = StageName.TestCon;
        /// <summary>
        /// Failure counter shared by TestCon and ReceiveByte. It is reset only by a successful
        /// TestCon or when it passes 2, so failures spread across several good replies still add
        /// up.
        /// </summary>
        private int ErrorCount = 0;

        private int DBClearCount = 0;
        /// <summary>
        /// Minute value at which the schedule was last read. -1 never equals DateTime.Minute, so
        /// the first tick reads and checks the schedule.
        /// </summary>
        private int ScheduleMinute = -1;
        /// <summary>
        /// Up to 20 schedule rows of 8 columns, filled by ReadSchedule. CheckSchedule stops at the
        /// first row whose column 0 is null.
        /// </summary>
        private string[,] ScheduleArray = new string[20, 8];
        /// <summary>
        /// Set by CheckSchedule when an entry is due. The next SendByte step for the Q1 protocol
        /// sends ScheduleCommand instead of a poll and then clears both fields.
        /// </summary>
        private bool RunSchedule = false;
        /// <summary>
        /// Command text for the due schedule entry. In multi mode CheckSchedule appends
        /// ",&lt;unit&gt;" to it.
        /// </summary>
        private string ScheduleCommand = "";

        /// <summary>
        /// Frame last built by MakeSendByte for the Q1 protocol or the "Command" path. Every caller
        /// hands it to SetCommand right after building it, so the field only ever holds one pending
        /// frame.
        /// </summary>
        private byte[] Q1SendComand;
        /// <summary>
        /// The eight status-flag bytes from the previous status reply, used in single mode and in
        /// remote single mode. A zero first byte means no reply has been stored yet, and that
        /// selects the first-receive path.
        /// </summary>
        private byte[] EventString1 = new byte[8];
        /// <summary>
        /// Working copy of the newest flags, compared position by position with EventString1 to
        /// find changes.
        /// </summary>
        private byte[] EventString2 = new byte[8];

        /// <summary>
        /// Previous flags per unit in multi mode, from 11 for unit 1 to 41 for unit 4. The same
        /// zero-first-byte rule marks a unit that has not replied yet.
        /// </summary>
        private byte[] MultiEventString11 = new byte[8];
        private byte[] MultiEventString21 = new byte[8];
        private byte[] MultiEventString31 = new byte[8];
        private byte[] MultiEventString41 = new byte[8];

        private bool EventPowerOff = false;
        /// <summary>
        /// EventDiscon and EventCon flip against each other per unit, so DisConnect and HaveConnect
        /// log and alert once per change of state and not on every call.
        /// </summary>
        private bool[] EventDiscon = new bool[4];
        private bool[] EventCon = new bool[4];
        /// <summary>
        /// Per-unit latch for the load test. It is set when the over-105 alert fires and cleared
        /// once the value drops to 105 or below, so each overload episode alerts only once.
        /// </summary>
        private bool[] EventOverLoad = new bool[4];
        private bool EventBatteryLow = false;

        /// <summary>
        /// Remote mode only. It is true when the last relayed text had a recognised shape;
        /// otherwise the AddToBank round is skipped.
        /// </summary>
        private bool remoteRecive = true;

        /// <summary>
        /// Thread running RemoteServerStart in local mode; RemoteClientThread runs
        /// RemoteClientStart in remote mode. manage and changeSetting abort whichever thread is
        /// still alive before they start a new one.
        /// </summary>
        private Thread RemoteServerThread;
        private Thread RemoteClientThread;

        //Socket with GUIClient
        private SocketServer Socket;
        //Remote ServerSocket
        RemoteServer NetSocketServer;
        //Remote ClientSocket 
        private RemoteClient NetSocketClient = new RemoteClient();
        /// <summary>
        /// Message last prepared for the listeners, in the form
        /// "M&lt;n&gt;,&lt;kind&gt;,&lt;payload&gt;". ReceiveByte sends it after every receive step
        /// while it is non-empty, so after a failed reply the previous message goes out again.
        /// </summary>
        private string NetString = "";
        /// <summary>
        /// Multi mode only. It is set when an F reply completes a unit's request cycle; the next
        /// AddToBank round clears it and calls NextMachine.
        /// </summary>
        private bool ReciveF = false;


        private int States1 = 1;
        /// <summary>
        /// Counts status requests (single mode) or status replies (multi mode) before the state
        /// moves on to the next request type.
        /// </summary>
        private int TmpCount = 1;

        //------------------------------2012/05/11
        private float[] Q1dataBuffer = new float[7];//判斷雜訊用的單一機型變數 儲存上一次資料
        /// <summary>
        /// Accepted flag characters for single mode. The filter returns these and not the raw flags
        /// from the frame.
        /// </summary>
        private string[] Q1FlagBuffer = new string[8];//判斷雜訊用的單一機型變數 儲存上一次資料
        /// <summary>
        /// Scratch arrays for the fields of the newest frame, overwritten on every filtered call.
        /// </summary>
        private float[] Q1NewData = new float[7];//判斷雜訊用的單一機型變數 儲存新資料
        private string[] Q1NewFlag = new string[8];//判斷雜訊用的單一機型變數 儲存新資料
        /// <summary>
        /// Consecutive out-of-range counts for the single-mode filter: slots 0-6 for the seven
        /// numeric fields and slots 7-14 for the eight flag characters.
        /// </summary>
        private int[] ChangeCount = new int[15];
        //------------------------------2012/05/11


        //------------------------------2013/01/04
        private float[,] Q1MultidataBuffer = new float[4, 7];//判斷雜訊用的多台機型變數 儲存上一次資料
        private string[,] Q1MultiFlagBuffer = new string[4, 8];//判斷雜訊用的多台機型變數 儲存上一次資料
        private float[] Q1MultiNewData = new float[7];//判斷雜訊用的多台機型變數 儲存新資料
        private string[] Q1MultiNewFlag = new string[8];//判斷雜訊用的多台機型變數 儲存新資料
        /// <summary>
        /// Same layout as ChangeCount, with one row for each of the four units.
        /// </summary>
        private int[,] MultiChangeCount = new int[4, 15];
        //------------------------------2013/01/04

        /**
         GET: Q1, Q2, F, I save rcv data.
         the TmpCount is record struct sequence.
         Q1: 80 watt 102.5 2.5 210 0.0 13.4 0.0 0.0 B1101000 
         Q2: 1.1.1     
         F : 60.0 100 0.0 b14 
         I : 60 1-B010026ASP-471-US 10.6 32 60.0 1000 
         */
        public MainThread()
        {
            // ReadConfig must run first because it fills AllSettingData and ConfigData, and the
            // machine-row lookups below read them. When config.co does not exist, neither is
            // assigned.
            ReadConfig();
            // All four stores are created whatever MachineCount says, so code indexed by
            // MachineIndex - 1 always finds one.
            MachineData0 = new UPSDataType(0);
            MachineData1 = new UPSDataType(1);
            MachineData2 = new UPSDataType(2);
            MachineData3 = new UPSDataType(3);
            // MachineIndex still holds its initial 1 here, so this always picks "Machine1".
            switch (MachineIndex)
            {
                case 1: MachineName = "Machine1"; break;
                case 2: MachineName = "Machine2"; break;
                case 3: MachineName = "Machine3"; break;
                case 4: MachineName = "Machine4"; break;
            }
            // Both OS shutdown countdowns are wired once here. They stay disabled until a
            // power-failure or battery-low event sets their interval and enables them.
            OSShutdownBatteryLowTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownBatteryLowTimer_Tick);
            OSShutdownBatteryLowTimer.Enabled = false;
            OSShutdownPowerFailueTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownPowerFailueTimer_Tick);
            OSShutdownPowerFailueTimer.Enabled = false;

            // An empty port field falls back to "Com1".
            if (ConfigData[(MachineIndex - 1), 2] == "") { ConfigData[(MachineIndex - 1), 2] = "Com1"; }

            // Only the first machine row picks the link type. The same link object serves every
            // unit when MachineIndex advances; in multi mode each request frame carries the unit
            // byte.
            if (ConfigData[(MachineIndex - 1), 2] == "USB")
            {
                // The link raises these events on its own, and the handlers report against
                // whatever MachineIndex is current at that moment.
                USBCLASS oUSBCLASS = new USBCLASS(0, 1);
                oUSBCLASS.DisConnectEventHappen += new DisConnectEvent(DisConnect);
                oUSBCLASS.ConnectEventHappen += new ConnectEvent(HaveConnect);
                ConnOBJ = oUSBCLASS;
            }
            else
            {
                // Field 4 of the row is converted to Int16 and passed with the port name.
                // Convert.ToInt16 throws on text that is not a number.
                RS232 oRS232 = new RS232(ConfigData[(MachineIndex - 1), 2], Convert.ToInt16(ConfigData[(MachineIndex - 1), 4]));
                oRS232.DisConnectEventHappen += new DisConnectEvent(DisConnect);
                oRS232.ConnectEventHappen += new ConnectEvent(HaveConnect);
                ConnOBJ = oRS232;
            }
        }
        /**
         * The manage method is 程式管理
         * change address and port relese.
         */
        public void manage()
        {

            // The GUI server starts before the timer, so the first tick already has a Socket to
            // send to.
            Socket = new SocketServer();
            Socket.SockServerStart();

            // A RemoteServer is created in both modes, because t1_Tick sends through
            // NetSocketServer whenever RemoteServer.NetClientCon is set.
            NetSocketServer = new RemoteServer();

            // The local address means this process polls the UPS itself and serves remote clients.
            // Any other address makes it a client that only consumes data relayed by another
            // instance.
            if (AllSettingData[0] == "127.0.0.1")
            {
                // A thread that is still alive is aborted before the replacement starts. On the
                // first call both fields are null, so only the new thread is started.
                if (RemoteClientThread != null) { if (RemoteClientThread.IsAlive) { RemoteClientThread.Abort(); } }
                if (RemoteServerThread != null) { if (RemoteServerThread.IsAlive) { RemoteServerThread.Abort(); } }
                RemoteServerThread = new Thread(NetSocketServer.RemoteServerStart);
                RemoteServerThread.Start();
            }
            else
            {
                if (RemoteClientThread != null) { if (RemoteClientThread.IsAlive) { RemoteClientThread.Abort(); } }
                if (RemoteServerThread != null) { if (RemoteServerThread.IsAlive) { RemoteServerThread.Abort(); } }
                RemoteClientThread = new Thread(NetSocketClient.RemoteClientStart);
                RemoteClientThread.Start();
            }


            // AutoReset is false and t1_Tick re-enables the timer in its finally block, so the
            // next tick is scheduled only after the current one finishes, about 600 ms later.
            t1.Interval = 600;
            t1.Elapsed += new System.Timers.ElapsedEventHandler(t1_Tick);

            t1.Enabled = true;
            t1.AutoReset = false;


        }
        /**
        * t1_Tick is程式與UPS電源設備通訊的主要函式
        * 控制 Stage -- TestCon, SendByte, ReceiveByte
        * stage 0, test connect.
        * stage 1, send byte.
        * stage 2, receive byte.
        */
        private void t1_Tick(object sender, EventArgs s)
        {
            // Disabling the timer first prevents another elapse while this tick runs. The finally
            // block at the end re-arms it even when the body throws.
            t1.Enabled = false;
            try
            {

            // SocketServer.Getsb is a shared text slot filled by the GUI connection. Control
            // messages are consumed here before any device work. A general settings change
            // rebuilds the link and the machine rows, so polling restarts at TestCon.
            if (SocketServer.Getsb == "General Setting Change")
            {
                SocketServer.Getsb = null;
                changeSetting();
                stage = StageName.TestCon;
            }
            // Only mail or SMS settings changed, so ReadSetting rereads the setting lines without
            // touching the link or the machine rows.
            if (SocketServer.Getsb == "SMS Setting Change" || SocketServer.Getsb == "Email Setting Change")
            {
                ReadSetting();
                SocketServer.Getsb = null;
            }
            // The GUI side asked for a fresh server: the old one is closed, a new one is started,
            // and the flag is cleared so this runs once per request.
            if (SocketServer.UIRestart)
            {
                if (Socket != null)
                {
                    Socket.SockServerClose();
                }
                Socket = new SocketServer();
                Socket.SockServerStart();
                SocketServer.UIRestart = false;
            }
            // A remote server restart replaces NetSocketServer and starts a thread on the new
            // instance, then clears the flag.
            if (RemoteServer.RemoteServerRestart)
            {
                NetSocketServer = new RemoteServer();
                if (RemoteServerThread != null)
                {
                    if (RemoteServerThread.IsAlive)
                    {
                        RemoteServerThread.Abort();
                    }
                    RemoteServerThread = new Thread(NetSocketServer.RemoteServerStart);
                }
                RemoteServerThread.Start();
                RemoteServer.RemoteServerRestart = false;
            }

            DateTime currentTime;
            //清除DataBase的記錄
            if (AllSettingData[40] != "0")
            {
                // AllSettingData[40] holds the retention in days, and "0" turns purging off. Only
                // calendar dates are compared, so the purge runs on the first tick of each new
                // day, and on the very first tick because LastClearDBTime starts at the default
                // date.
                if ((DateTime.Now.Date).Subtract(LastClearDBTime.Date).Days != 0)//是不是過一天
                {
                    // Passes the retention days and the machine count; DBClear uses the count to
                    // decide how many tables to purge.
                    DBClear(AllSettingData[40], AllSettingData[1]);
                    DBClearCount = 0;
                    LastClearDBTime = DateTime.Now.Date;
                }
            }

            #region 讀取排程
            // Runs once each time the minute value changes. With ticks about 600 ms apart, every
            // minute is normally seen once, and CheckSchedule compares entries against the current
            // hour and minute.
            if (DateTime.Now.Minute != ScheduleMinute)//每分鐘檢查一次
            {
                // A full collection is forced once a minute, just before the database is read.
                System.GC.Collect();
                ReadSchedule();
                ScheduleMinute = DateTime.Now.Minute;
                // The schedule is checked right after it is read, so entries are always compared
                // against this minute's table contents.
                CheckSchedule();
            }
            #endregion

            bool SingleMode = false;
            // AllSettingData[1] equal to "1" means a single UPS. Any other count uses the
            // multi-unit frame formats, per-unit flag slots and rotation between units.
            if (AllSettingData[1] == "1")//判斷是單機輸出還是多機輸出
            {

                SingleMode = true;
            }
            else
            {
                SingleMode = false;
            }

            #region 主要狀態
            // Local polling path. The else branch near the end of this method handles relayed text
            // in remote mode.
            if (AllSettingData[0] == "127.0.0.1")
            {
                switch (stage)
                {
                    #region Test Connect Command
                    case StageName.TestCon:
                        #region Test Connect...

                        // Probes the link with "<protocol>,<address>" from the current machine
                        // row. Success resets ErrorCount and moves on to sending.
                        if (ConnOBJ.TestConnect(ConfigData[(MachineIndex - 1), 1] + "," + ConfigData[(MachineIndex - 1), 3], SingleMode))
                        {
                            ErrorCount = 0;
                            stage = StageName.SendByte;
                        }
                        else
                        {
                            // Each failed probe counts once. The third one since the last reset
                            // waits 600 ms, reports the unit as disconnected and rotates to the
                            // next unit, which begins again at TestCon.
                            ErrorCount++;
                            if (ErrorCount > 2)
                            {
                                ErrorCount = 0;
                                Thread.Sleep(600);
                                DisConnect();
                                NextMachine();
                            }
                        }
                        #endregion
                        break;
                    #endregion
                    #region Send Byte
                    case StageName.SendByte:
                        // Q1 protocol. A pending GUI test command comes first, then a due schedule
                        // command, and only after those a regular poll. Only the poll moves the
                        // stage on to ReceiveByte.
                        if (ConfigData[(MachineIndex - 1), 1] == "Q1")
                        {
                            String GUICommand = "";
                            // GUI test commands arrive as "TestSoft", one separator character and
                            // then the command. Substring from index 9 skips both, so "TestSoft,T"
                            // yields "T". The stage stays at SendByte, so the next tick sends a
                            // regular poll.
                            if (SocketServer.Getsb != null && SocketServer.Getsb != "UI Close" && SocketServer.Getsb != "")
                            {
                                if (SocketServer.Getsb.Length > 8)
                                {
                                    if (SocketServer.Getsb.Substring(0, 8) == "TestSoft")
                                    {
                                        GUICommand = SocketServer.Getsb.Substring(9, SocketServer.Getsb.Length - 9);
                                        MakeSendByte(ConfigData[(MachineIndex - 1), 1], GUICommand);
                                        ConnOBJ.SetCommand(Q1SendComand, true);
                                        SocketServer.Getsb = null;
                                    }
                                    else
                                    {
                                        GUICommand = "";
                                    }
                                    // For any message longer than 8 characters, the slot is
                                    // cleared here whether or not it was a test command.
                                    SocketServer.Getsb = null;
                                }
                            }
                            else
                            {
                                // "UI Close" is consumed so it is not treated as command text on a
                                // later tick.
                                if (SocketServer.Getsb == "UI Close")
                                {
                                    SocketServer.Getsb = null;
                                }
                                // A due schedule entry is sent in place of the poll. The stage
                                // stays at SendByte, so the next tick goes straight back to
                                // polling without reading a reply to the schedule command.
                                if (RunSchedule == true)
                                {
                                    MakeSendByte("Command", ScheduleCommand);//命令產生
                                    // Q1SendComand holds the frame from this second call when
                                    // SetCommand runs.
                                    MakeSendByte(ConfigData[(MachineIndex - 1), 1], ScheduleCommand);//數字判是由哪種機器通訊
                                    ConnOBJ.SetCommand(Q1SendComand, true);
                                    RunSchedule = false;
                                    ScheduleCommand = "";
                                }
                                else
                                {
                                    // GUICommand is empty here, so MakeSendByte builds the poll
                                    // chosen by States1; in single mode it also advances States1.
                                    MakeSendByte(ConfigData[(MachineIndex - 1), 1], GUICommand);
                                    ConnOBJ.SetCommand(Q1SendComand, true);
                                    stage = StageName.ReceiveByte;
                                }
                            }
                        }
                        else if (ConfigData[(MachineIndex - 1), 1] == "JBUS")
                        {
                            // The JBUS branch of MakeSendByte ignores the command text and builds
                            // the register request for the current States1 into MyJBus. The frame
                            // is taken from GetSendData.
                            MakeSendByte(ConfigData[(MachineIndex - 1), 1], SocketServer.Getsb);
                            ConnOBJ.SetCommand(MyJBus.GetSendData, true);
                            stage = StageName.ReceiveByte;
                        }

                        break;
                    #endregion
                    #region Receive Byte
                    case StageName.ReceiveByte:
                        #region Initial Byte Array
                        // Scratch buffers sized to the three accepted frame lengths: 47 for
                        // status, 39 for information and 22 for ratings.
                        byte[] rData = new byte[47];
                        byte[] rData2 = new byte[39];
                        byte[] rData3 = new byte[22];

                        // A null result is handled by the "Receive null" branch below and counts
                        // as a failure there.
                        byte[] Buff = ConnOBJ.GetReceive();

                        byte[] newEventString = new byte[8];
                        String TmpQ1Data = "";
                        String TmpIData = "";
                        String TmpFData = "";
                        String StringAll = "";
                        #endregion
                        // A Q1 reply is classified by its length and marker bytes, not by which
                        // request was sent. The one exception is the Q2 step in multi mode.
                        if (ConfigData[(MachineIndex - 1), 1] == "Q1" && Buff != null)
                        {
                                #region SingleMode
                                if (SingleMode == true)
                                {
                                    // Status frame: exactly 47 bytes with fixed values at
                                    // positions 0, 6 and 46. Anything else falls through to the
                                    // information and rating checks.
                                    if ((Buff.Length == 47) && (Buff[0] == 40) && (Buff[6] == 32) && (Buff[46] == 13))
                                    {
                                        #region Bypass,Power off, Battery low 

                                        //事件記錄的判斷方式都是由接收到的資料進行判斷
                                        for (int i = 0; i < Buff.Length; i++)
                                        {
                                            rData[i] = Buff[i];
                                        }
                                        // Bytes 38-45 are the eight status flags, each expected to
                                        // be the character '0' or '1'. Every event check below
                                        // reads them.
                                        for (int i = 0; i < 8; i++)
                                        {
                                            newEventString[i] = rData[38 + i];
                                        }
                                        // The raw frame is decoded as ASCII and then replaced by
                                        // the filtered copy. Everything after this, including the
                                        // overload test, uses the smoothed values.
                                        StringAll = System.Text.Encoding.ASCII.GetString(rData);
                                        TmpQ1Data = Q1NoiseCheck(StringAll);//--2012/05/11雜訊排除

                                        // The filtered frame goes to the current unit's store and
                                        // is queued as "M<n>,Q1Data,<frame>". "M1,Q1Data," is 10
                                        // characters and the frame is 47, so the message is 57
                                        // characters long, which is the shape remote mode tests
                                        // for.
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,Q1Data," + TmpQ1Data;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,Q1Data," + TmpQ1Data;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,Q1Data," + TmpQ1Data;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,Q1Data," + TmpQ1Data;
                                        }

                                        //--------------------超過105%要有訊息出來，email要有寄email出來
                                        //email and cell phone set data
                                        String[] from = AllSettingData[8].Split(',');
                                        // Mail account fields are split on commas here. SendMail
                                        // later strips a fixed-length prefix from the first field
                                        // of each.
                                        String[] smtp = AllSettingData[9].Split(',');
                                        String[] to = AllSettingData[10].Split(',');

                                        // The SMS gateway entry may hold one or two comma fields.
                                        // When the second is present it is passed as the API id.
                                        String[] smsGateway = AllSettingData[24].Split(',');
                                        String[] smsAccount = AllSettingData[25].Split(',');
                                        String cellphoneID = AllSettingData[26];
                                        // Characters 19-21 of the filtered frame are the field the
                                        // filter writes with "000". For example, "110" is above
                                        // 105 and raises the overload alert, while "105" does not.
                                        if (Convert.ToInt16(TmpQ1Data.Substring(19, 3)) > 105)
                                        {
                                            // The latch makes the alert fire once per episode.
                                            // MachineName is refreshed before event 8 is logged.
                                            if (!EventOverLoad[MachineIndex - 1])
                                            {
                                                EventOverLoad[MachineIndex - 1] = true;
                                                if (MachineIndex == 1) { MachineName = "Machine1"; }
                                                else if (MachineIndex == 2) { MachineName = "Machine2"; }
                                                else if (MachineIndex == 3) { MachineName = "Machine3"; }
                                                else if (MachineIndex == 4) { MachineName = "Machine4"; }
                                                MachineData0.AddEventToBank(MachineName, 8);
                                                // Alert switches have the form "True,<text>". Only
                                                // "True" in the first field sends, and the text
                                                // after the comma becomes the mail body.
                                                string[] tmpinfo1 = AllSettingData[20].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[36].Split(',');
                                                if (tmpinfo4[0] == "True"){
                                                    // Spaces become underscores so the text stays a
                                                    // single token in the space-separated argument
                                                    // string that SenSMS builds.
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A value at or below 105 clears the latch, so a later
                                            // overload alerts again.
                                            if (EventOverLoad[MachineIndex - 1]) { EventOverLoad[MachineIndex - 1] = false; }
                                        }
                                        //--------------------
                                        #region ReceiveEvent

                                        if (EventString1[0] == 0)//這代表第一次接收
                                        {
                                            // First reply: the flags are stored as the baseline,
                                            // and every flag that is already set is treated as a
                                            // new event. A unit that is already in a power-failure
                                            // state at start-up still triggers the shutdown logic.
                                            newEventString.CopyTo(EventString1, 0);
                                            for (int i = 0; i < 7; i++)
                                            {
                                                if (EventString1[i] == '1')
                                                {
                                                    if (MachineIndex == 1) { MachineName = "Machine1"; }
                                                    else if (MachineIndex == 2) { MachineName = "Machine2"; }
                                                    else if (MachineIndex == 3) { MachineName = "Machine3"; }
                                                    else if (MachineIndex == 4) { MachineName = "Machine4"; }
                                                    // Flags at positions 2 and 4 are not logged. For the
                                                    // others the event number is position + 1, so
                                                    // position 0 logs event 1 and position 5 logs event
                                                    // 6. Position 7 lies outside this loop.
                                                    if (i != 4 && i != 2)
                                                    {
                                                        MachineData0.AddEventToBank(MachineName, (i + 1));
                                                    }
                                                }
                                            }
                                            // Flag 0 is the one the later checks mark as power
                                            // failure and power restore. Both configured shutdown
                                            // actions for power failure are applied here.
                                            if (EventString1[0] == '1')
                                            {
                                                String ShutdownString = "";
                                                // Shutdown options, comma-separated: [1]/[2] OS
                                                // shutdown on power failure and its minutes, [3]/[4]
                                                // OS shutdown on battery low and its minutes,
                                                // [5]/[6] UPS shutdown on power failure and its
                                                // minutes, [7]/[8] UPS shutdown on battery low and
                                                // its minutes. "T" enables an option and "0" minutes
                                                // skips it.
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    string UPSStop = ShutDownData[6];
                                                    if (UPSStop != "0")
                                                    {
                                                        // The configured minutes go straight to UPSShutdown,
                                                        // which pads them to two digits, so "3" becomes the
                                                        // command "S03R0001".
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, "1", true);
                                                        // Both actions are reported to the GUI in one
                                                        // string. For example, "UPSShutdown:3,1&Shutdown:5"
                                                        // is sent when both are enabled with 3 and 5
                                                        // minutes.
                                                        ShutdownString = "UPSShutdown:" + UPSStop + ",1&";
                                                    }
                                                }
                                                if (ShutDownData[1] == "T")
                                                {
                                                    string BackupStop = ShutDownData[2];
                                                    if (BackupStop != "0")
                                                    {
                                                        // Minutes to milliseconds: "5" gives 5 * 60 * 1000 =
                                                        // 300000. The Int16 input keeps the product within
                                                        // int range, since 32767 * 60000 stays below
                                                        // int.MaxValue.
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;

                                                        OSShutdownPowerFailueTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    // One message to the GUI carries every action that
                                                    // was armed. It is skipped when neither option was
                                                    // enabled.
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }

                                                EventPowerOff = true;
                                                // Power-failure alerts use AllSettingData[16] for
                                                // mail and [32] for SMS. The other pairs are 17/33
                                                // battery low, 18/34 power restored, 20/36 overload,
                                                // and 21/37 and 22/38 for flags 3 and 5.
                                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }


                                            }
                                            // Flag 1 is the one the later check marks as battery
                                            // low. It uses the battery-low options, [7]/[8] for
                                            // the UPS and [3]/[4] for the OS.
                                            if (EventString1[1] == '1')
                                            {
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[7] == "T")
                                                {
                                                    string UPSStop = ShutDownData[8];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, "1", true);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + ",1&";
                                                    }
                                                }
                                                if (ShutDownData[3] == "T")
                                                {
                                                    string BackupStop = ShutDownData[4];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        // A battery-low countdown takes over from a running
                                                        // power-failure countdown, so the battery-low
                                                        // minutes decide when the OS shuts down.
                                                        if (OSShutdownPowerFailueTimer.Enabled)
                                                        {
                                                            OSShutdownPowerFailueTimer.Enabled = false;
                                                        }
                                                        OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }

                                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }


                                            }

                                            // Flags 3 and 5 only send alerts. No shutdown action
                                            // is tied to them.
                                            if (EventString1[3] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }


                                            }

                                            if (EventString1[5] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }


                                            }
                                        }
                                        else
                                        {
                                            // Later replies: the stored flags are compared with
                                            // the new ones, and only changes are acted on.
                                            newEventString.CopyTo(EventString2, 0);
                                            if (MachineIndex == 1) { MachineName = "Machine1"; }
                                            else if (MachineIndex == 2) { MachineName = "Machine2"; }
                                            else if (MachineIndex == 3) { MachineName = "Machine3"; }
                                            else if (MachineIndex == 4) { MachineName = "Machine4"; }

                                            if (EventString1[0] == '1' && EventString2[0] == '0')//判斷是否有恢復供電
                                            {
                                                // Power restored. If UPS shutdown on power failure
                                                // is enabled, UPSShutdownClose sends its command to
                                                // the UPS right away, outside the normal request
                                                // cycle.
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    UPSShutdownClose("1", true);
                                                }

                                                #region GUI訊息設定

                                                // OS countdowns are stopped on restore only when
                                                // AllSettingData[44] is "True"; otherwise they keep
                                                // running to the end.
                                                if (AllSettingData[44] == "True")
                                                {
                                                    OSShutdownBatteryLowTimer.Enabled = false;
                                                    OSShutdownPowerFailueTimer.Enabled = false;
                                                }
                                                else
                                                {

                                                }
                                                #endregion
                                                // The GUI receives "Shutdown Stop" whenever either
                                                // power-failure shutdown option is enabled, even
                                                // when AllSettingData[44] left the timers running.
                                                if (ShutDownData[1] == "T" || ShutDownData[5] == "T")
                                                {
                                                    Socket.ServerSendCommand("Shutdown Stop");
                                                }

                                                string[] tmpinfo1 = AllSettingData[18].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[34].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }

                                                // Event 9 records the restore.
                                                MachineData0.AddEventToBank(MachineName, 9);
                                            }
                                            if (EventString1[0] == '0' && EventString2[0] == '1')//判斷是否有停電
                                            {
                                                // Power lost after start-up. The alerts, event 1 and
                                                // the shutdown actions match the first-reply case
                                                // for flag 0.
                                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                // The event is logged before the shutdown actions,
                                                // so it appears ahead of event 7 if UPSShutdown
                                                // runs.
                                                MachineData0.AddEventToBank(MachineName, 1);
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    string UPSStop = ShutDownData[6];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, "1", true);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + ",1&";
                                                    }
                                                }
                                                if (ShutDownData[1] == "T")
                                                {
                                                    string BackupStop = ShutDownData[2];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        OSShutdownPowerFailueTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }
                                            }
                                            // Battery-low change. Only the 0-to-1 change is
                                            // handled; the flag returning to 0 triggers nothing.
                                            if (EventString1[1] == '0' && EventString2[1] == '1')//判斷是否低電量
                                            {
                                                EventBatteryLow = true;
                                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                // Event 2 is logged here, before any UPS shutdown
                                                // command for battery low.
                                                MachineData0.AddEventToBank(MachineName, 2);
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[7] == "T")
                                                {
                                                    string UPSStop = ShutDownData[8];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, "1", true);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + ",1&";
                                                    }
                                                }
                                                if (ShutDownData[3] == "T")
                                                {
                                                    string BackupStop = ShutDownData[4];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        if (OSShutdownPowerFailueTimer.Enabled)
                                                        {
                                                            OSShutdownPowerFailueTimer.Enabled = false;
                                                        }
                                                        OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }
                                            }
                                            // Flags 3 and 5 alert and log only on the 0-to-1
                                            // change, as events 4 and 6.
                                            if (EventString1[3] == '0' && EventString2[3] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 4);
                                            }
                                            if (EventString1[5] == '0' && EventString2[5] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    SendMail(from, smtp, to, tmpinfo1[1]);
                                                }
                                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 6);
                                            }

                                            // The new flags become the baseline for the next
                                            // reply.
                                            newEventString.CopyTo(EventString1, 0);
                                        }

                                        #endregion
                                        #endregion

                                        // A valid status frame marks the unit as connected, and
                                        // the stage returns to SendByte for the next request.
                                        ConnectStatus[MachineIndex - 1] = true;
                                        stage = StageName.SendByte;

                                    }
                                    else if ((Buff.Length == 39 || Buff.Length == 47) && (Buff[0] == 35 && Buff[27] == 32) && Buff[38] == 13)
                                    {
                                        #region Get Q1 Information Data

                                        // Information reply: 39 bytes, or a 47-byte buffer
                                        // carrying the same markers at positions 0, 27 and 38.
                                        // Only the first 39 bytes are kept.
                                        for (int i = 0; i < 39; i++)
                                        {
                                            rData2[i] = Buff[i];
                                        }

                                        TmpIData = System.Text.Encoding.ASCII.GetString(rData2);

                                        // The frame is stored for the current unit and queued as
                                        // "M<n>,IData,<frame>".
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,IData," + TmpIData;
                                        }
                                        stage = StageName.SendByte;
                                        #endregion
                                    }
                                    else if ((Buff.Length == 22 || Buff.Length == 47) && (Buff[0] == 35 && Buff[6] == 32) && Buff[21] == 13)
                                    {
                                        #region Get Q1 Rated Data

                                        // Ratings reply: the first 22 bytes are kept and
                                        // reformatted to fixed widths by FtoMultiLan before they
                                        // are stored and sent.
                                        for (int i = 0; i < 22; i++)
                                        {
                                            rData3[i] = Buff[i];
                                        }

                                        TmpFData = System.Text.Encoding.ASCII.GetString(rData3);
                                        // FtoMultiLan returns 22 characters when the values fit
                                        // its widths, so "M1,FData," (9 characters) plus the
                                        // result gives the 31-character message that remote mode
                                        // tests for.
                                        TmpFData = FtoMultiLan(TmpFData);
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,FData," + TmpFData;
                                        }
                                        stage = StageName.SendByte;
                                        #endregion
                                    }
                                    else
                                    {
                                        // Unrecognised reply. The first two counted failures step
                                        // back one state and resend. The third marks the unit as
                                        // disconnected and returns to TestCon for the same unit;
                                        // single mode does not rotate.
                                        if (ConnectStatus[MachineIndex - 1])
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                ConnectStatus[MachineIndex - 1] = false;
                                                stage = StageName.TestCon;
                                                break;
                                            }
                                            else
                                            {
                                                // MakeSendByte already advanced States1 when it
                                                // built the request, so stepping back resends it.
                                                // After a state-2 request States1 is 3, and 3 - 1 =
                                                // 2 rebuilds that request. After a state-3 request
                                                // States1 is already 1, so the floor keeps it at 1
                                                // and a poll is sent instead.
                                                States1--;
                                                if(States1 < 1)
                                                {
                                                    States1 = 1;
                                                }
                                                stage = StageName.SendByte;//2012/03/19修正錯誤資料跳回SendByte因為有實例出現E+鍵被誤判成Q資料
                                            }
                                        }
                                        else
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                // Single mode only ever has unit 1, because
                                                // NextMachine wraps 2 back to 1 when the count is
                                                // "1"; the fixed "M1" prefix follows from that.
                                                NetString = "M1,Machine not connect";
                                                ConnectStatus[MachineIndex - 1] = false;
                                                stage = StageName.TestCon;
                                                break;
                                            }
                                            else
                                            {
                                                States1--;
                                                if (States1 < 1)
                                                {
                                                    States1 = 1;
                                                }
                                                stage = StageName.SendByte;//2012/03/19修正錯誤資料跳回SendByte因為有實例出現E+鍵被誤判成Q資料
                                            }
                                        }
                                    }

                                    // Whatever NetString holds after this step is pushed to the
                                    // GUI when its connection is up, and to the remote server when
                                    // a client is attached.
                                    if (SocketServer.ConnectCorrect)
                                    {
                                        if (NetString != "")
                                        {
                                            Socket.ServerSendCommand(NetString);
                                        }
                                    }
                                    if (RemoteServer.NetClientCon)
                                    {
                                        if (NetString != "")
                                        {
                                            NetSocketServer.ServerSendCommand(NetString);
                                        }
                                    }
                                }
                                    #endregion
                                #region MultiMode
                                else
                                {
                                    // Maps States1 to the request name. Only the Q2 test below
                                    // uses it; the other replies are still recognised by their
                                    // shape.
                                    String CommandNumber = "";
                                    switch (States1)
                                    {
                                        case 1: CommandNumber = "Q1"; break;
                                        case 2: CommandNumber = "Q2"; break;
                                        case 3: CommandNumber = "I"; break;
                                        case 4: CommandNumber = "F"; break;
                                    }
                                    #region Status 1: Q1
                                    // Status reply in multi mode. Unlike single mode, the filter
                                    // keeps separate history per unit, selected by MachineIndex.
                                    if ((Buff.Length == 47) && (Buff[0] == 40) && (Buff[6] == 32) && (Buff[46] == 13))
                                    {
                                        ConnectStatus[MachineIndex - 1] = true;
                                        byte[] MultiEventString = new byte[8];
                                        byte[] eventString = new byte[8];
                                        String UPSName = "";
                                        #region Bypass,Power off, Battery low

                                        //事件記錄的判斷方式都是由接收到的資料進行判斷
                                        for (int i = 0; i < Buff.Length - 1; i++)
                                        {
                                            // The loop stops one byte short, so rData[46] keeps
                                            // its initial 0. The filter reads positions up to 45
                                            // only.
                                            rData[i] = Buff[i];
                                        }
                                        for (int i = 0; i < 8; i++)
                                        {
                                            newEventString[i] = rData[38 + i];
                                        }
                                        
                                        if (MachineIndex == 1) { MachineName = "Machine1"; }
                                        else if (MachineIndex == 2) { MachineName = "Machine2"; }
                                        else if (MachineIndex == 3) { MachineName = "Machine3"; }
                                        else if (MachineIndex == 4) { MachineName = "Machine4"; }
                                        StringAll = System.Text.Encoding.ASCII.GetString(rData);

                                        // Q1MultiNoiseCheck keeps a baseline per unit, so rotating
                                        // between units does not make one unit's values look like
                                        // noise to another.
                                        TmpQ1Data = Q1MultiNoiseCheck(StringAll, MachineIndex);//--2012/05/11雜訊排除

                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,Q1Data," + TmpQ1Data;
                                            // UPSName is field 0 of the unit's row. Multi-mode
                                            // alerts put it in front of mail bodies, separated by
                                            // a space, and in front of SMS text, separated by an
                                            // underscore.
                                            UPSName = ConfigData[0, 0];
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,Q1Data," + TmpQ1Data;
                                            UPSName = ConfigData[1, 0];
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,Q1Data," + TmpQ1Data;
                                            UPSName = ConfigData[2, 0];
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToData(TmpQ1Data, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,Q1Data," + TmpQ1Data;
                                            UPSName = ConfigData[3, 0];
                                        }

                                        //--------------------超過105%要有訊息出來，email要有寄email出來
                                        //email and cell phone set data
                                        String[] from = AllSettingData[8].Split(',');
                                        String[] smtp = AllSettingData[9].Split(',');
                                        String[] to = AllSettingData[10].Split(',');

                                        String[] smsGateway = AllSettingData[24].Split(',');
                                        String[] smsAccount = AllSettingData[25].Split(',');
                                        String cellphoneID = AllSettingData[26];
                                        // Same over-105 test as single mode, with the latch kept
                                        // per unit.
                                        if (Convert.ToInt16(TmpQ1Data.Substring(19, 3)) > 105)
                                        {
                                            if (!EventOverLoad[MachineIndex - 1])
                                            {
                                                EventOverLoad[MachineIndex - 1] = true;
                                                string[] tmpinfo1 = AllSettingData[20].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[36].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    // For example, UPSName "Room A" and text "overload
                                                    // now" give the SMS text "Room A_overload_now";
                                                    // SenSMS then replaces the remaining space.
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                // Here event 8 is logged after the alerts, while
                                                // single mode logs it before them.
                                                MachineData0.AddEventToBank(MachineName, 8);
                                            }
                                        }
                                        else
                                        {
                                            if (EventOverLoad[MachineIndex - 1]) { EventOverLoad[MachineIndex - 1] = false; }
                                        }
                                        //--------------------

                                        #region ReceiveEvent
                                        if ((MachineIndex == 1 && MultiEventString11[0] == 0) || (MachineIndex == 2 && MultiEventString21[0] == 0) || (MachineIndex == 3 && MultiEventString31[0] == 0) || (MachineIndex == 4 && MultiEventString41[0] == 0))//這代表第一次接收
                                        {
                                            // First reply from this unit. Its flags become the
                                            // unit's baseline, and MultiEventString holds a
                                            // working copy for the checks below.
                                            if (MachineIndex == 1)
                                            {
                                                newEventString.CopyTo(MultiEventString11, 0);
                                                MultiEventString11.CopyTo(MultiEventString, 0);
                                            }
                                            else if (MachineIndex == 2)
                                            {
                                                newEventString.CopyTo(MultiEventString21, 0);
                                                MultiEventString21.CopyTo(MultiEventString, 0);
                                            }
                                            else if (MachineIndex == 3)
                                            {
                                                newEventString.CopyTo(MultiEventString31, 0);
                                                MultiEventString31.CopyTo(MultiEventString, 0);
                                            }
                                            else if (MachineIndex == 4)
                                            {
                                                newEventString.CopyTo(MultiEventString41, 0);
                                                MultiEventString41.CopyTo(MultiEventString, 0);
                                            }
                                            // Same logging rule as single mode: every set flag
                                            // except positions 2 and 4 is logged as position + 1.
                                            for (int i = 0; i < 7; i++)
                                            {
                                                if (MultiEventString[i] == '1')
                                                {
                                                    if(i != 4 && i != 2)
                                                    {
                                                        MachineData0.AddEventToBank(MachineName, (i + 1));
                                                    }
                                                }
                                            }
                                            if (MultiEventString[0] == '1')
                                            {
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    string UPSStop = ShutDownData[6];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        // Multi mode addresses the command to this unit.
                                                        // UPSShutdown(3, "2", false) builds "S03R0001,2",
                                                        // which MakeSendByte turns into a frame ending with
                                                        // unit byte 2 and the terminator.
                                                        UPSShutdown(tmpNum, MachineIndex.ToString(), false);
                                                        // The GUI message names the unit too, for example
                                                        // "UPSShutdown:3,2&".
                                                        ShutdownString = "UPSShutdown:" + UPSStop + "," + MachineIndex.ToString() + "&";
                                                    }
                                                }
                                                if (ShutDownData[1] == "T")
                                                {
                                                    string BackupStop = ShutDownData[2];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;

                                                        OSShutdownPowerFailueTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }

                                                EventPowerOff = true;
                                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    // Mail body is "<UPSName> <text>".
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                            }
                                            // Battery-low flag on the first reply, using the same
                                            // option fields as single mode but addressing this
                                            // unit.
                                            if (MultiEventString[1] == '1')
                                            {
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[7] == "T")
                                                {
                                                    string UPSStop = ShutDownData[8];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, MachineIndex.ToString(), false);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + "," + MachineIndex.ToString() + "&";
                                                    }
                                                }
                                                if (ShutDownData[3] == "T")
                                                {
                                                    string BackupStop = ShutDownData[4];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        if (OSShutdownPowerFailueTimer.Enabled)
                                                        {
                                                            OSShutdownPowerFailueTimer.Enabled = false;
                                                        }
                                                        OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }

                                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                            }
                                            if (MultiEventString[3] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                            }
                                            if (MultiEventString[5] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Later replies: previous flags come from this unit's
                                            // own slot, the new ones go into eventString, and the
                                            // slot is updated at the end.
                                            if (MachineIndex == 1)
                                            {
                                                MultiEventString11.CopyTo(MultiEventString, 0);
                                                newEventString.CopyTo(eventString, 0);
                                                MachineName = "Machine1";
                                            }
                                            else if (MachineIndex == 2)
                                            {
                                                MultiEventString21.CopyTo(MultiEventString, 0);
                                                newEventString.CopyTo(eventString, 0);
                                                MachineName = "Machine2";
                                            }
                                            else if (MachineIndex == 3)
                                            {
                                                MultiEventString31.CopyTo(MultiEventString, 0);
                                                newEventString.CopyTo(eventString, 0);
                                                MachineName = "Machine3";
                                            }
                                            else if (MachineIndex == 4)
                                            {
                                                MultiEventString41.CopyTo(MultiEventString, 0);
                                                newEventString.CopyTo(eventString, 0);
                                                MachineName = "Machine4";
                                            }
                                            // Power restore in multi mode. The timers follow the
                                            // same AllSettingData[44] rule, then UPSShutdownClose
                                            // addresses only this unit.
                                            if (MultiEventString[0] == '1' && eventString[0] == '0')//判斷是否有恢復供電
                                            {
                                                #region GUI訊息設定
                                                if (AllSettingData[44] == "True")
                                                {
                                                    OSShutdownBatteryLowTimer.Enabled = false;
                                                    OSShutdownPowerFailueTimer.Enabled = false;
                                                }
                                                else
                                                {

                                                }
                                                #endregion

                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    UPSShutdownClose(MachineIndex.ToString(), false);
                                                }

                                                // Either power-failure option being enabled makes
                                                // the GUI receive "Shutdown Stop", as in single
                                                // mode.
                                                if (ShutDownData[1] == "T" || ShutDownData[5] == "T")
                                                {
                                                    Socket.ServerSendCommand("Shutdown Stop");
                                                }

                                                string[] tmpinfo1 = AllSettingData[18].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[34].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }

                                                // Event 9 is logged after the alerts, under this
                                                // unit's name.
                                                MachineData0.AddEventToBank(MachineName, 9);

                                            }
                                            // Power lost after start-up on this unit. Its UPS
                                            // shutdown command carries the unit number, while the
                                            // OS countdown is shared by all units.
                                            if (MultiEventString[0] == '0' && eventString[0] == '1')//判斷是否有停電
                                            {
                                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 1);
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[5] == "T")
                                                {
                                                    string UPSStop = ShutDownData[6];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, MachineIndex.ToString(), false);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + "," + MachineIndex.ToString() + "&";
                                                    }
                                                }
                                                if (ShutDownData[1] == "T")
                                                {
                                                    string BackupStop = ShutDownData[2];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        OSShutdownPowerFailueTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }
                                            }
                                            // Battery-low change on this unit. Arming the
                                            // battery-low countdown stops the power-failure
                                            // countdown even when another unit armed it.
                                            if (MultiEventString[1] == '0' && eventString[1] == '1')//判斷是否低電量
                                            {
                                                EventBatteryLow = true;
                                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 2);
                                                String ShutdownString = "";
                                                string[] ShutDownData = AllSettingData[6].Split(',');
                                                if (ShutDownData[7] == "T")
                                                {
                                                    string UPSStop = ShutDownData[8];
                                                    if (UPSStop != "0")
                                                    {
                                                        int tmpNum = Convert.ToInt32(UPSStop);
                                                        UPSShutdown(tmpNum, MachineIndex.ToString(), false);
                                                        ShutdownString = "UPSShutdown:" + UPSStop + "," + MachineIndex.ToString() + "&";
                                                    }
                                                }
                                                if (ShutDownData[3] == "T")
                                                {
                                                    string BackupStop = ShutDownData[4];
                                                    if (BackupStop != "0")
                                                    {
                                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                                        ShutdownString += "Shutdown:" + BackupStop;
                                                        if (OSShutdownPowerFailueTimer.Enabled)
                                                        {
                                                            OSShutdownPowerFailueTimer.Enabled = false;
                                                        }
                                                        OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                }
                                                if (ShutdownString != "")
                                                {
                                                    Socket.ServerSendCommand(ShutdownString);
                                                    ShutdownString = "";
                                                }
                                            }
                                            // Flags 3 and 5 alert and log on their 0-to-1 change
                                            // only.
                                            if (MultiEventString[3] == '0' && eventString[3] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 4);
                                            }
                                            if (MultiEventString[5] == '0' && eventString[5] == '1')
                                            {
                                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                                if (tmpinfo1[0] == "True"){
                                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                                    SendMail(from, smtp, to, tmpinfo5);
                                                }
                                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                                if (tmpinfo4[0] == "True")
                                                {
                                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                                }
                                                MachineData0.AddEventToBank(MachineName, 6);
                                            }
                                            // The new flags are stored in this unit's slot for the
                                            // next comparison.
                                            if (MachineIndex == 1) { eventString.CopyTo(MultiEventString11, 0); }
                                            else if (MachineIndex == 2) { eventString.CopyTo(MultiEventString21, 0); }
                                            else if (MachineIndex == 3) { eventString.CopyTo(MultiEventString31, 0); }
                                            else if (MachineIndex == 4) { eventString.CopyTo(MultiEventString41, 0); }
                                        }
                                        #endregion
                                        #endregion
                                        // Counts status replies. From 1 it goes 1 to 2 and 2 to 3;
                                        // at 3 it resets to 1, States1 becomes 2 (Q2) and the
                                        // increment leaves it at 2. The third status reply
                                        // therefore moves the cycle on, and NextMachine resets the
                                        // count to 1.
                                        if (TmpCount == 3)
                                        {
                                            TmpCount = 1;
                                            States1 = 2;
                                        }
                                        TmpCount++;
                                        stage = StageName.SendByte;
                                    }
                                    #endregion
                                    #region Status 2: Q2
                                    else if (CommandNumber == "Q2")
                                    {
                                        // The Q2 step is chosen by States1, not by frame shape, so
                                        // any reply that is not a status frame while in state 2 is
                                        // taken as the Q2 answer.
                                        String Sendstring = "";
                                        String TmpRedata = "";
                                        byte[] RcvQ2data = new byte[10];
                                        if (MachineIndex == 1) { Sendstring = "M1,Q2Data,"; }
                                        else if (MachineIndex == 2) { Sendstring = "M2,Q2Data,"; }
                                        else if (MachineIndex == 3) { Sendstring = "M3,Q2Data,"; }
                                        else if (MachineIndex == 4) { Sendstring = "M4,Q2Data,"; }


                                        // A reply that is not 10 bytes with the expected start and
                                        // end bytes is reported as " No Data ". Either way the
                                        // cycle moves to state 3.
                                        if ((Buff.Length == 10) && (Buff[0] == 40) && (Buff[9] == 13))
                                        {

                                            for (int i = 0; i < Buff.Length - 1; i++)
                                            {
                                                RcvQ2data[i] = Buff[i];
                                            }
                                            TmpRedata = System.Text.Encoding.ASCII.GetString(RcvQ2data);
                                        }
                                        else
                                        {
                                            TmpRedata = " No Data ";
                                        }
                                        // Queued as "M<n>,Q2Data,<data>" for the listeners. Q2
                                        // data is not stored in the unit's data store.
                                        NetString = Sendstring + TmpRedata;
                                        States1 = 3;
                                        stage = StageName.SendByte;
                                    }
                                    #endregion
                                    #region Status 3: I
                                    else if ((Buff.Length == 39) && (Buff[0] == 35 && Buff[27] == 32) && Buff[38] == 13)
                                    {
                                        // In multi mode the information reply must be exactly 39
                                        // bytes. After storing it, the cycle moves to state 4 (F).
                                        for (int i = 0; i < Buff.Length - 1; i++)
                                        {
                                            rData2[i] = Buff[i];
                                        }

                                        TmpIData = System.Text.Encoding.ASCII.GetString(rData2);
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,IData," + TmpIData;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToInformation(TmpIData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,IData," + TmpIData;
                                        }
                                        // The stage returns to SendByte so the F request goes out
                                        // on the next tick.
                                        States1 = 4;
                                        stage = StageName.SendByte;
                                    }
                                    #endregion
                                    #region Status 4: F
                                    else if ((Buff.Length == 22) && (Buff[0] == 35 && Buff[6] == 32) && Buff[21] == 13)// Get Q1 Rated Data
                                    {
                                        // The ratings reply must be exactly 22 bytes here. It is
                                        // reformatted by FtoMultiLan like the single-mode one.
                                        for (int i = 0; i < Buff.Length - 1; i++)
                                        {
                                            rData3[i] = Buff[i];
                                        }

                                        TmpFData = System.Text.Encoding.ASCII.GetString(rData3);
                                        TmpFData = FtoMultiLan(TmpFData);
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M1,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M2,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M3,FData," + TmpFData;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToRating(TmpFData, ConfigData[(MachineIndex - 1), 1]);
                                            NetString = "M4,FData," + TmpFData;
                                        }
                                        // The cycle is complete: States1 returns to 1, and ReciveF
                                        // asks the store check to rotate units. The stage is not
                                        // changed, so the store check at the end of this case may
                                        // call NextMachine in the same tick.
                                        States1 = 1;
                                        ReciveF = true;
                                    }
                                    #endregion
                                    #region Receive ERROR
                                    else
                                    {
                                        // Multi-mode failure. The third counted failure reports
                                        // the unit as disconnected and rotates to the next unit
                                        // instead of retrying this one.
                                        if (ConnectStatus[MachineIndex - 1])
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                ConnectStatus[MachineIndex - 1] = false;
                                                DisConnect();
                                                NextMachine();
                                                break;
                                            }
                                            else
                                            {
                                                // In multi mode States1 only advances after a good
                                                // reply, so stepping back goes to the previous
                                                // request. A failure in state 3 retries from state 2
                                                // (Q2); in state 1 the floor keeps it at 1.
                                                States1--;
                                                if (States1 < 1)
                                                {
                                                    States1 = 1;
                                                }
                                                stage = StageName.SendByte;//2012/03/19修正錯誤資料跳回SendByte因為有實例出現E+鍵被誤判成Q資料
                                            }
                                        }
                                        else
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                // Unit-specific not-connected text. DisConnect,
                                                // called next, builds the same form from
                                                // MachineIndex.
                                                if (MachineIndex == 1) NetString = "M1,Machine not connect";
                                                else if (MachineIndex == 2) NetString = "M2,Machine not connect";
                                                else if (MachineIndex == 3) NetString = "M3,Machine not connect";
                                                else NetString = "M4,Machine not connect";
                                                ConnectStatus[MachineIndex - 1] = false;
                                                DisConnect();
                                                NextMachine();
                                                break;
                                            }
                                            else
                                            {
                                                States1--;
                                                if (States1 < 1)
                                                {
                                                    States1 = 1;
                                                }
                                                stage = StageName.SendByte;//2012/03/19修正錯誤資料跳回SendByte因為有實例出現E+鍵被誤判成Q資料
                                            }
                                        }
                                    }
                                    #endregion
                                    // Same push to the listeners as in single mode.
                                    if (SocketServer.ConnectCorrect)
                                    {
                                        if (NetString != "")
                                        {
                                            Socket.ServerSendCommand(NetString);
                                        }
                                    }
                                    if (RemoteServer.NetClientCon)
                                    {
                                        if (NetString != "")
                                        {
                                            NetSocketServer.ServerSendCommand(NetString);
                                        }
                                    }
                                }
                                #endregion
                        }
                        else if (ConfigData[(MachineIndex - 1), 1] == "JBUS" && Buff != null)
                        {
                            // JBUS: only replies whose second byte is 0x03 are checked, together
                            // with MemAddress from the request. Any non-null reply returns the
                            // stage to SendByte.
                            if (Buff[1] == 0x03) { MyJBus.ReceiveCheckData(Buff, MemAddress); }
                            stage = StageName.SendByte;
                        }
                        #region  Receive null
                        else if (Buff == null)
                        {
                            // No reply at all, counted the same way in both connection states.
                            // Before the threshold the stage stays at ReceiveByte, so the next
                            // tick reads again without resending. The third counted failure
                            // reports the unit as disconnected and rotates.
                            if (ConnectStatus[MachineIndex - 1])
                            {
                                ErrorCount++;
                                if (ErrorCount > 2)
                                {
                                    ConnectStatus[MachineIndex - 1] = false;
                                    ErrorCount = 0;
                                    DisConnect();
                                    NextMachine();
                                    break;
                                }
                            }
                            else
                            {
                                ErrorCount++;
                                if (ErrorCount > 2)
                                {
                                    ConnectStatus[MachineIndex - 1] = false;
                                    ErrorCount = 0;
                                    DisConnect();
                                    NextMachine();
                                    break;
                                }
                            }
                        }
                        #endregion
                        currentTime = DateTime.Now;
                        // Periodic store: once more than AddBaseTime seconds have passed and the
                        // link reports a connection, every unit's store is saved, whether or not
                        // that unit was polled in the interval. With AddBaseTime 1 and 15,000,000
                        // ticks elapsed, 15,000,000 > 10,000,000, so a round runs.
                        if ((currentTime.Ticks - LastAddBaseTime) > TimeSpan.TicksPerSecond * M_AddBaseTime && ConnOBJ.IsConnect)
                        {
                            MachineData0.AddToBank();
                            MachineData1.AddToBank();
                            MachineData2.AddToBank();
                            MachineData3.AddToBank();
                            // In multi mode, rotation after a full cycle is tied to this store
                            // round, so a unit's data is stored before polling moves on.
                            if (ReciveF)
                            {
                                ReciveF = false;
                                NextMachine();
                            }
                            LastAddBaseTime = DateTime.Now.Ticks;

                        }
                        break;
                    #endregion
                    #region Control Command
                    // These two stages only pass control along: ControlCommand to CheckCommand,
                    // then CheckCommand to SendByte.
                    case StageName.ControlCommand:
                        stage = StageName.CheckCommand;
                        break;
                    #endregion
                    #region Check Command
                    case StageName.CheckCommand:
                        stage = StageName.SendByte;
                        break;
                    #endregion
                }
            }
            else
            {
                String StringAll = "";
                byte[] newEventString = new byte[8];
                // Remote mode reads the latest relayed text and forwards it unchanged to the GUI
                // before parsing it.
                StringAll = RemoteClient.remoteClientData;
                if (SocketServer.ConnectCorrect)
                {
                    if (RemoteClient.remoteClientData != "")
                    {
                        Socket.ServerSendCommand(StringAll);
                    }
                }
                // Status message. "M<n>,Q1Data," is 10 characters, so a 57-character message with
                // "(" at index 10 carries a 47-character frame. buffString rebuilds that frame
                // from its first 46 characters plus a fresh terminator.
                if (StringAll != "" && StringAll.Length == 57 && StringAll.Substring(10, 1) == "(")
                {
                    String buffString = StringAll.Substring(10, 46) + '\r';
                    String Protocol="";
                    // Characters 3-4 of the message are the protocol name; for "M1,Q1Data,..."
                    // this gives "Q1".
                    Protocol = StringAll.Substring(3, 2);
                    // Remote single mode only runs event checks for messages prefixed "M1".
                    // Messages with other prefixes are still stored further down.
                    if (SingleMode)//Single Mode
                    {
                        if (StringAll.Substring(0, 2) == "M1")
                        {
                            newEventString = System.Text.Encoding.ASCII.GetBytes(buffString.Substring(38, 8));
                            String[] from = AllSettingData[8].Split(',');
                            String[] smtp = AllSettingData[9].Split(',');
                            String[] To = AllSettingData[10].Split(',');

                            String[] smsGateway = AllSettingData[24].Split(',');
                            String[] smsAccount = AllSettingData[25].Split(',');
                            String cellphoneID = AllSettingData[26];
                            // Same over-105 test on characters 19-21 of the rebuilt frame, using
                            // latch slot 0.
                            if (Convert.ToInt16(buffString.Substring(19, 3)) > 105)
                            {
                                if (!EventOverLoad[0])
                                {
                                EventOverLoad[0] = true;
                                MachineName = "Machine1";
                                MachineData0.AddEventToBank(MachineName, 8);
                                string[] tmpinfo1 = AllSettingData[20].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    SendMail(from, smtp, To, tmpinfo1[1]);
                                }
                                string[] tmpinfo4 = AllSettingData[36].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                }
                            }
                            else
                            {
                                if (EventOverLoad[0]) { EventOverLoad[0] = false; }
                            }

                            #region ReceiveEvent

                            // Remote single mode shares EventString1 with local single mode. Its
                            // first message logs the set flags and arms the countdowns in the same
                            // way.
                            if (EventString1[0] == 0)//這代表第一次接收
                            {

                                newEventString.CopyTo(EventString1, 0);
                                for (int i = 0; i < 7; i++)
                                {
                                    if (EventString1[i] == '1')
                                    {
                                        MachineName = "Machine1";
                                        if (i != 4 && i != 2)
                                        {
                                            MachineData0.AddEventToBank(MachineName, (i + 1));
                                        }
                                    }
                                }
                                // Remote mode only arms the OS countdowns. No UPS shutdown command
                                // is sent from this side.
                                if (EventString1[0] == '1')
                                {
                                    string[] ShutDownData = AllSettingData[6].Split(',');
                                    if (ShutDownData[1] == "T")
                                    {
                                        string BackupStop = ShutDownData[2];
                                        if (BackupStop != "0")
                                        {
                                            int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                            OSShutdownPowerFailueTimer.Interval = tmpNum;
                                            // Here each armed countdown sends its own
                                            // "Shutdown:<minutes>" message, not the combined
                                            // string used in local mode.
                                            Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                            OSShutdownPowerFailueTimer.Enabled = true;
                                        }
                                    }
                                    EventPowerOff = true;
                                    string[] tmpinfo1 = AllSettingData[16].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[32].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                }
                                // Battery-low flag on the first message. Starting the battery-low
                                // countdown stops the power-failure one.
                                if (EventString1[1] == '1')
                                {
                                    string[] ShutDownData = AllSettingData[6].Split(',');
                                    if (ShutDownData[3] == "T")
                                    {
                                        string BackupStop = ShutDownData[4];
                                        if (BackupStop != "0")
                                        {
                                            int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                            OSShutdownBatteryLowTimer.Interval = tmpNum;
                                            Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                            if (OSShutdownPowerFailueTimer.Enabled)
                                            {
                                                OSShutdownPowerFailueTimer.Enabled = false;
                                            }
                                            OSShutdownBatteryLowTimer.Enabled = true;
                                        }
                                    }
                                    string[] tmpinfo1 = AllSettingData[17].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[33].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                }

                                // Flags 3 and 5 only alert, as in local mode.
                                if (EventString1[3] == '1')
                                {
                                    string[] tmpinfo1 = AllSettingData[21].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[37].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                }

                                if (EventString1[5] == '1')
                                {
                                    string[] tmpinfo1 = AllSettingData[22].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[38].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                }
                            }
                            else
                            {
                                // Later messages are compared with the stored flags. If the same
                                // text is read again on a later tick, nothing has changed, so no
                                // new alert is raised.
                                newEventString.CopyTo(EventString2, 0);
                                MachineName = "Machine1";
                                // On restore, remote mode stops both OS countdowns and tells the
                                // GUI unconditionally, without the AllSettingData[44] test used in
                                // local mode.
                                if (EventString1[0] == '1' && EventString2[0] == '0')//判斷是否有恢復供電
                                {

                                    OSShutdownBatteryLowTimer.Enabled = false;
                                    OSShutdownPowerFailueTimer.Enabled = false;
                                    Socket.ServerSendCommand("Shutdown Stop");

                                    string[] tmpinfo1 = AllSettingData[18].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[34].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                    MachineData0.AddEventToBank(MachineName, 9);
                                }
                                // Power-failure change: alerts, event 1, and the OS countdown if
                                // it is enabled.
                                if (EventString1[0] == '0' && EventString2[0] == '1')//判斷是否有停電
                                {
                                    string[] tmpinfo1 = AllSettingData[16].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[32].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                    MachineData0.AddEventToBank(MachineName, 1);
                                    string[] ShutDownData = AllSettingData[6].Split(',');
                                    if (ShutDownData[1] == "T")
                                    {
                                        string BackupStop = ShutDownData[2];
                                        if (BackupStop != "0")
                                        {
                                            int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                            OSShutdownPowerFailueTimer.Interval = tmpNum;
                                            Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                            OSShutdownPowerFailueTimer.Enabled = true;
                                        }
                                    }
                                }
                                // Battery-low change: alerts, then the battery-low countdown, then
                                // event 2.
                                if (EventString1[1] == '0' && EventString2[1] == '1')//判斷是否低電量
                                {
                                    string[] tmpinfo1 = AllSettingData[17].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[33].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                    string[] ShutDownData = AllSettingData[6].Split(',');
                                    if (ShutDownData[3] == "T")
                                    {
                                        string BackupStop = ShutDownData[4];
                                        if (BackupStop != "0")
                                        {
                                            int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                            OSShutdownBatteryLowTimer.Interval = tmpNum;
                                            Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                            if (OSShutdownPowerFailueTimer.Enabled)
                                            {
                                                OSShutdownPowerFailueTimer.Enabled = false;
                                            }
                                            OSShutdownBatteryLowTimer.Enabled = true;
                                        }
                                    }
                                    // Unlike the local path, EventBatteryLow is not set here.
                                    MachineData0.AddEventToBank(MachineName, 2);
                                }
                                // Flags 3 and 5 on their 0-to-1 change, logged as events 4 and 6.
                                if (EventString1[3] == '0' && EventString2[3] == '1')
                                {
                                    string[] tmpinfo1 = AllSettingData[21].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[37].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                    MachineData0.AddEventToBank(MachineName, 4);
                                }
                                if (EventString1[5] == '0' && EventString2[5] == '1')
                                {
                                    string[] tmpinfo1 = AllSettingData[22].Split(',');
                                    if (tmpinfo1[0] == "True"){
                                        SendMail(from, smtp, To, tmpinfo1[1]);
                                    }
                                    string[] tmpinfo4 = AllSettingData[38].Split(',');
                                    if (tmpinfo4[0] == "True")
                                    {
                                        String phonestring = tmpinfo4[1].Replace(" ", "_");
                                        if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                        else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                    }
                                    MachineData0.AddEventToBank(MachineName, 6);
                                }
                                // The new flags become the baseline for the next message.
                                newEventString.CopyTo(EventString1, 0);
                            }

                            #endregion


                        }
                        else
                        {

                        }
                    }
                    else//Multi Mode
                    {
                        // Remote multi mode keeps each unit's flags in the same MultiEventString
                        // slots as local multi mode, chosen by the message prefix.
                        byte[] MultiEventString = new byte[8];
                        byte[] eventString = new byte[8];
                        String UPSName = "";

                        // Mail and SMS settings are read once for all the checks below.
                        String[] from = AllSettingData[8].Split(',');
                        String[] smtp = AllSettingData[9].Split(',');
                        String[] To = AllSettingData[10].Split(',');

                        String[] smsGateway = AllSettingData[24].Split(',');
                        String[] smsAccount = AllSettingData[25].Split(',');
                        String cellphoneID = AllSettingData[26];
                        //--------------------超過105%要有訊息出來，email要有寄email出來
                        if ((StringAll.Substring(0, 2) == "M1" && MultiEventString11[0] == 0) || (StringAll.Substring(0, 2) == "M2" && MultiEventString21[0] == 0) || (StringAll.Substring(0, 2) == "M3" && MultiEventString31[0] == 0) || (StringAll.Substring(0, 2) == "M4" && MultiEventString41[0] == 0))
                        {
                            // Flags are characters 38-45 of the rebuilt frame, converted back to
                            // bytes for the comparisons.
                            newEventString = System.Text.Encoding.ASCII.GetBytes(buffString.Substring(38, 8));
                            if (StringAll.Substring(0, 2) == "M1")
                            {
                                MachineName = "Machine1";
                                UPSName = ConfigData[0, 0];
                                newEventString.CopyTo(MultiEventString11, 0);
                                MultiEventString11.CopyTo(MultiEventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M2")
                            {
                                MachineName = "Machine2";
                                UPSName = ConfigData[1, 0];
                                newEventString.CopyTo(MultiEventString21, 0);
                                MultiEventString21.CopyTo(MultiEventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M3")
                            {
                                MachineName = "Machine3";
                                UPSName = ConfigData[2, 0];
                                newEventString.CopyTo(MultiEventString31, 0);
                                MultiEventString31.CopyTo(MultiEventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M4")
                            {
                                MachineName = "Machine4";
                                UPSName = ConfigData[3, 0];
                                newEventString.CopyTo(MultiEventString41, 0);
                                MultiEventString41.CopyTo(MultiEventString, 0);
                            }

                            #region ReceiveEvent
                            // First message from a unit: every set flag except positions 2 and 4
                            // is logged as position + 1.
                            for (int i = 0; i < 7; i++)
                            {
                                if (MultiEventString[i] == '1')
                                {
                                    if (i != 4 && i != 2)
                                    {
                                        MachineData0.AddEventToBank(MachineName, (i + 1));
                                    }
                                }
                            }
                            // Only the OS countdown is armed. UPS shutdown commands are not sent
                            // in remote mode.
                            if (MultiEventString[0] == '1')
                            {
                                string[] ShutDownData = AllSettingData[6].Split(',');
                                if (ShutDownData[1] == "T")
                                {
                                    string BackupStop = ShutDownData[2];
                                    if (BackupStop != "0")
                                    {
                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                        Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                        OSShutdownPowerFailueTimer.Enabled = true;
                                    }
                                }
                                EventPowerOff = true;
                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                            }
                            // Battery-low flag on the first message, with UPSName in front of the
                            // alert texts.
                            if (MultiEventString[1] == '1')
                            {
                                string[] ShutDownData = AllSettingData[6].Split(',');
                                if (ShutDownData[3] == "T")
                                {
                                    string BackupStop = ShutDownData[4];
                                    if (BackupStop != "0")
                                    {
                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                        Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                        if (OSShutdownPowerFailueTimer.Enabled)
                                        {
                                            OSShutdownPowerFailueTimer.Enabled = false;
                                        }
                                        OSShutdownBatteryLowTimer.Enabled = true;
                                    }
                                }
                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                            }

                            if (MultiEventString[3] == '1')
                            {
                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                    
                                }
                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                            }

                            if (MultiEventString[5] == '1')
                            {
                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            // Later messages for a unit: previous flags from its slot, new ones
                            // into eventString.
                            newEventString = System.Text.Encoding.ASCII.GetBytes(buffString.Substring(38, 8));

                            if (StringAll.Substring(0, 2) == "M1")
                            {
                                MachineName = "Machine1";
                                UPSName = ConfigData[0, 0];
                                MultiEventString11.CopyTo(MultiEventString, 0);
                                newEventString.CopyTo(eventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M2")
                            {
                                MachineName = "Machine2";
                                UPSName = ConfigData[1, 0];
                                MultiEventString21.CopyTo(MultiEventString, 0);
                                newEventString.CopyTo(eventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M3")
                            {
                                MachineName = "Machine3";
                                UPSName = ConfigData[2, 0];
                                MultiEventString31.CopyTo(MultiEventString, 0);
                                newEventString.CopyTo(eventString, 0);
                            }
                            else if (StringAll.Substring(0, 2) == "M4")
                            {
                                MachineName = "Machine4";
                                UPSName = ConfigData[3, 0];
                                MultiEventString41.CopyTo(MultiEventString, 0);
                                newEventString.CopyTo(eventString, 0);
                            }
                            // Restore: both countdowns stop and "Shutdown Stop" is sent, with no
                            // settings test.
                            if (MultiEventString[0] == '1' && eventString[0] == '0')//判斷是否有恢復供電
                            {

                                OSShutdownBatteryLowTimer.Enabled = false;
                                OSShutdownPowerFailueTimer.Enabled = false;
                                Socket.ServerSendCommand("Shutdown Stop");

                                string[] tmpinfo1 = AllSettingData[18].Split(',');
                                if (tmpinfo1[0] == "True")
                                {
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[34].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                MachineData0.AddEventToBank(MachineName, 9);
                            }
                            // Power-failure change for this unit: alerts, then the countdown, then
                            // event 1.
                            if (MultiEventString[0] == '0' && eventString[0] == '1')//判斷是否有停電
                            {
                                string[] tmpinfo1 = AllSettingData[16].Split(',');
                                if (tmpinfo1[0] == "True") {
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[32].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                string[] ShutDownData = AllSettingData[6].Split(',');
                                if (ShutDownData[1] == "T")
                                {
                                    string BackupStop = ShutDownData[2];
                                    if (BackupStop != "0")
                                    {
                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                        OSShutdownPowerFailueTimer.Interval = tmpNum;
                                        Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                        OSShutdownPowerFailueTimer.Enabled = true;
                                    }
                                }
                                MachineData0.AddEventToBank(MachineName, 1);
                            }
                            // Battery-low change for this unit. It stops a running power-failure
                            // countdown, even one armed for another unit.
                            if (MultiEventString[1] == '0' && eventString[1] == '1')//判斷是否低電量
                            {
                                EventBatteryLow = true;
                                string[] tmpinfo1 = AllSettingData[17].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[33].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                string[] ShutDownData = AllSettingData[6].Split(',');
                                if (ShutDownData[3] == "T")
                                {
                                    string BackupStop = ShutDownData[4];
                                    if (BackupStop != "0")
                                    {
                                        int tmpNum = (Convert.ToInt16(BackupStop) * 60) * 1000;
                                        OSShutdownBatteryLowTimer.Interval = tmpNum;
                                        Socket.ServerSendCommand("Shutdown:" + BackupStop);
                                        if (OSShutdownPowerFailueTimer.Enabled)
                                        {
                                            OSShutdownPowerFailueTimer.Enabled = false;
                                        }
                                        OSShutdownBatteryLowTimer.Enabled = true;
                                    }
                                }
                                MachineData0.AddEventToBank(MachineName, 2);
                            }
                            // Flag 3 change, logged as event 4.
                            if (MultiEventString[3] == '0' && eventString[3] == '1')
                            {
                                string[] tmpinfo1 = AllSettingData[21].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[37].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                MachineData0.AddEventToBank(MachineName, 4);
                            }
                            if (MultiEventString[5] == '0' && eventString[5] == '1')
                            {
                                string[] tmpinfo1 = AllSettingData[22].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[38].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                MachineData0.AddEventToBank(MachineName, 6);
                            }
                            // The new flags are stored in the slot chosen by the prefix.
                            if (StringAll.Substring(0, 2) == "M1") { eventString.CopyTo(MultiEventString11, 0); }
                            else if (StringAll.Substring(0, 2) == "M2") { eventString.CopyTo(MultiEventString21, 0); }
                            else if (StringAll.Substring(0, 2) == "M3") { eventString.CopyTo(MultiEventString31, 0); }
                            else if (StringAll.Substring(0, 2) == "M4") { eventString.CopyTo(MultiEventString41, 0); }
                        }
                        // Unit index from the digit after "M": "M3" gives 3 - 1 = 2, used for the
                        // overload latch.
                        int OverLoadIndex = Convert.ToInt16(StringAll.Substring(1, 1)) - 1;
                        // Overload is tested after the event checks here, using UPSName set by the
                        // branch above.
                        if (Convert.ToInt16(buffString.Substring(19, 3)) > 105)
                        {
                            if (!EventOverLoad[OverLoadIndex])
                            {
                                EventOverLoad[OverLoadIndex] = true;
                                string[] tmpinfo1 = AllSettingData[20].Split(',');
                                if (tmpinfo1[0] == "True"){
                                    String tmpinfo5 = UPSName + " " + tmpinfo1[1];
                                    SendMail(from, smtp, To, tmpinfo5);
                                }
                                string[] tmpinfo4 = AllSettingData[36].Split(',');
                                if (tmpinfo4[0] == "True")
                                {
                                    String phonestring = UPSName + "_" + tmpinfo4[1].Replace(" ", "_");
                                    if (smsGateway.Length == 2) { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, smsGateway[1]); }
                                    else { SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], phonestring, cellphoneID, ""); }
                                }
                                MachineData0.AddEventToBank(MachineName, 8);
                            }
                        }
                        else
                        {
                            if (EventOverLoad[OverLoadIndex]) { EventOverLoad[OverLoadIndex] = false; }
                        }
                    }
                    // Every recognised status message is stored for the unit named by its prefix,
                    // with the protocol taken from the message.
                    if (StringAll.Substring(0, 2) == "M1")
                    {
                        MachineData0.ReceiveToData(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M2")
                    {
                        MachineData1.ReceiveToData(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M3")
                    {
                        MachineData2.ReceiveToData(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M4")
                    {
                        MachineData3.ReceiveToData(buffString, Protocol);
                    }

                    // Marks this tick as eligible for a store round.
                    remoteRecive = true;
                }
                else if (StringAll != "" && StringAll.Length == 31 && StringAll.Substring(9, 1) == "#")
                {
                    #region  Get Q1 Rated Data

                    // Ratings message. "M<n>,FData," is 9 characters, so a 31-character message
                    // with "#" at index 9 carries the 22-character formatted ratings. Its last
                    // character is replaced by a fresh terminator.
                    String buffString = StringAll.Substring(9, 21) + '\r';

                    // The protocol is fixed at "Q1" for ratings messages.
                    String Protocol = "Q1";
                    if (StringAll.Substring(0, 2) == "M1")
                    {
                        MachineData0.ReceiveToRating(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M2")
                    {
                        MachineData1.ReceiveToRating(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M3")
                    {
                        MachineData2.ReceiveToRating(buffString, Protocol);
                    }
                    else if (StringAll.Substring(0, 2) == "M4")
                    {
                        MachineData3.ReceiveToRating(buffString, Protocol);
                    }
                    // A recognised ratings message also allows the store round.
                    remoteRecive = true;
                    #endregion
                }
                else
                {
                    // Empty or unrecognised text blocks this tick's store round.
                    remoteRecive = false;
                }

                currentTime = DateTime.Now;
                // Remote mode stores only after a recognised message once the interval has passed;
                // no device link is consulted.
                if ((currentTime.Ticks - LastAddBaseTime) > TimeSpan.TicksPerSecond * M_AddBaseTime && StringAll != "" && remoteRecive)
                {
                    MachineData0.AddToBank();
                    MachineData1.AddToBank();
                    MachineData2.AddToBank();
                    MachineData3.AddToBank();
                    LastAddBaseTime = DateTime.Now.Ticks;
                }
            }
            }
            finally
            {
                // Re-arms the one-shot timer for the next tick, on every exit path.
                t1.Enabled = true;
            }
        }
        #endregion
        /**
        * if UPS is multi mode which need to do switch machine.
        * 
        */
        #region NextMachine

        private void NextMachine()
        {
            // Advances to the next unit and wraps. With MachineCount "3", index 3 becomes 4, which
            // is above 3, so it returns to 1.
            MachineIndex++;
            if (MachineIndex > Convert.ToInt16(MachineCount))
            {
                MachineIndex = 1;
            }
            if (MachineIndex == 1) { MachineName = "Machine1"; }
            else if (MachineIndex == 2) { MachineName = "Machine2"; }
            else if (MachineIndex == 3) { MachineName = "Machine3"; }
            else if (MachineIndex == 4) { MachineName = "Machine4"; }

            // The request state and counter restart, and the new unit is probed before any request
            // is sent. The link object stays the same.
            TmpCount = 1;
            States1 = 1;
            stage = StageName.TestCon;
        }
        #endregion
        /**
         * try to find the configure file and path.
         * then read the larger than 4 and size as same as machine count.
         */
        #region 讀Config.co
        private void ReadConfig()
        {
            // The path is rebuilt from SearchPath on every call.
            PrePath = SearchPath();
            String buf;
            if (File.Exists(PrePath + ConfigPath))
            {

                using (StreamReader Sr = new StreamReader(PrePath + ConfigPath, Encoding.Default))
                {
                    AllSettingData = File.ReadAllLines(PrePath + ConfigPath);
                    // Spaces in the sender entry become underscores so its fields survive the
                    // space-separated argument string built by SendMail.
                    AllSettingData[8] = AllSettingData[8].Replace(' ', '_');
                    MachineCount = AllSettingData[1];
                    for (int i = 0; i > Convert.ToInt16(MachineCount); i++)
                    {
                        ConnectStatus[i] = true;
                    }
                    // ConfigData gets one row of five comma fields per machine: row 0 from
                    // AllSettingData[2], row 1 from [3], and so on. The fields used are 0 name, 1
                    // protocol, 2 port, 3 unit address and 4 the number passed to RS232. A row
                    // with fewer than five fields throws here.
                    ConfigData = new string[Convert.ToInt16(MachineCount), 5];
                    for (int i = 3; i < 3 + Convert.ToInt16(MachineCount); i++)
                    {
                        buf = AllSettingData[i - 1];
                        String[] tmpStr = buf.Split(',');
                        for (int j = 0; j < 5; j++)
                        {
                            ConfigData[(i - 3), j] = tmpStr[j];
                        }
                    }
                    // Reallocated with every entry false, so a reload forgets which units were
                    // connected.
                    ConnectStatus = new bool[Convert.ToInt16(MachineCount)];
                }
            }
        }
        #endregion
        /**
         * try to find the path. 
         * when close the install file, and then install dll again.
         * using registry struct for get path.
         * Registry.LocalMachine.OpenSubKey( 
         * "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run" path 
         * "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run" name
         * 
         */
        #region search path:讀註冊表裡的位置資料
        private String SearchPath()
        {
            // Finds the install folder from the machine-wide Run entry. Any failure, such as a
            // missing key or value or text without a backslash, falls back to a fixed default
            // folder.
            String RegistPath = "";

            try
            {
                RegistryKey tmpR;
                String tmpString;
                int StringIndex;
                #region Windows7----------------------------------
                // On OS versions 6.0 and 5.2 with a 64-bit processor the Wow6432Node copy of the
                // Run key is read. Every other case reads the normal Run key.
                if (((Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0) || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 2)))
                {
                    if (Distinguish64or32System() == "64")
                    {
                        tmpR = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run");
                        //取這個鍵值所儲存資料
                        tmpString = (string)tmpR.GetValue("UPS Utility");
                        // The stored command line is cut at its last backslash, leaving the folder
                        // part.
                        StringIndex = tmpString.LastIndexOf("\\");
                        RegistPath = tmpString.Substring(1, StringIndex);
                    }
                    else
                    {
                        tmpR = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                        tmpString = (string)tmpR.GetValue("UPS Utility");
                        StringIndex = tmpString.LastIndexOf("\\");
                        RegistPath = tmpString.Substring(0, StringIndex);
                    }
                }
                else
                {
                    tmpR = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                    tmpString = (string)tmpR.GetValue("UPS Utility");
                    StringIndex = tmpString.LastIndexOf("\\");
                    RegistPath = tmpString.Substring(0, StringIndex);
                }
                #endregion -----------------------------------------
                return (RegistPath);
            }
            catch
            {
                RegistPath = "C:\\Program Files\\UPS Utility";
                return (RegistPath);
            }
        }
        #endregion
        /**
         * part of search path. just for x86 and x64 build.
         * 
         */
        #region Dis 64 or 32
        public string Distinguish64or32System()
        {
            try
            {
                // Asks WMI for AddressWidth of each processor and returns the last value as text,
                // for example "64". The result is empty when the query fails or returns nothing.
                string UniWord = string.Empty;
                ConnectionOptions Conn = new ConnectionOptions();
                ManagementScope Path = new ManagementScope(@"\\localhost", Conn);
                ObjectQuery Quer = new ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher SearcherM = new ManagementObjectSearcher(Path, Quer);
                ManagementObjectCollection WmiCollection = SearcherM.Get();
                foreach (ManagementObject MachineWmi in WmiCollection)
                {
                    UniWord = MachineWmi["AddressWidth"].ToString();
                }
                return UniWord;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion
        /**
         * need send command for computer.
         * after pass the temprature set or other, make any event for the system.
         * @param1 ConnPro --> UPS protocal
         * @param2 GUIServerRequest_SetCommand --> pass arguments
         */
        #region MakeSendByte
        private void MakeSendByte(string ConnPro, string GUIServerRequest_SetCommand)
        {
            // Builds the next request into Q1SendComand, or into MyJBus for JBUS. ConnPro picks
            // the format and AllSettingData[1] picks single- or multi-unit framing. An empty
            // command means a regular poll chosen by States1. Every Q1 frame ends with byte 13.
            string[] TmpS;
            switch (ConnPro)
            {
                case "Q1":
                    // Single-unit framing, with no unit byte.
                    if (AllSettingData[1] == "1")
                    {
                        if (GUIServerRequest_SetCommand == null || GUIServerRequest_SetCommand == "")
                        {
                            // Single-mode poll sequence: state 1 three times, then state 2, then
                            // state 3, then back to 1. Trace from TmpCount 1: 1 to 2, 2 to 3, then
                            // at 3 it becomes 0 and States1 2, and the increment makes it 1. State
                            // 2 sets States1 to 3, and state 3 resets TmpCount to 1 and States1 to
                            // 1.
                            switch (States1)
                            {
                                case 1:
                                    Q1SendComand = new byte[3];
                                    Q1SendComand[0] = 81;
                                    Q1SendComand[1] = 49;//0x31
                                    Q1SendComand[2] = 13;
                                    if (TmpCount >= 3) { TmpCount = 0; States1 = 2; }
                                    TmpCount++;
                                    break;
                                case 2:
                                    Q1SendComand = new byte[2];
                                    Q1SendComand[0] = 73;
                                    Q1SendComand[1] = 13;
                                    States1 = 3;
                                    break;
                                case 3:
                                    Q1SendComand = new byte[2];
                                    Q1SendComand[0] = 70;
                                    Q1SendComand[1] = 13;
                                    TmpCount = 1;
                                    States1 = 1;
                                    break;
                            }
                        }
                        else
                        {
                            // GUI or schedule command. The first letter picks the frame layout,
                            // and the command's own characters are copied in as bytes.
                            if (GUIServerRequest_SetCommand != "")
                            {
                                switch (GUIServerRequest_SetCommand.Substring(0, 1))
                                {
                                    case "T":
                                        // "T" alone gives 2 bytes and "TL" gives 3. Any other T
                                        // command copies its next two characters, so "T10" gives a
                                        // 4-byte frame carrying '1' and '0'.
                                        if (GUIServerRequest_SetCommand == "T")
                                        {
                                            Q1SendComand = new byte[2];
                                            Q1SendComand[0] = 84;
                                            Q1SendComand[1] = 13;
                                        }
                                        else
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                            {
                                                Q1SendComand = new byte[3];
                                                Q1SendComand[0] = 84;
                                                Q1SendComand[1] = 76;
                                                Q1SendComand[2] = 13;
                                            }
                                            else
                                            {
                                                Q1SendComand = new byte[4];
                                                Q1SendComand[0] = 84;
                                                Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                                Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                                Q1SendComand[3] = 13;
                                            }
                                        }
                                        break;
                                    // Every Q command sends the same 2-byte frame; characters
                                    // after the first are ignored.
                                    case "Q":
                                        Q1SendComand = new byte[2];
                                        Q1SendComand[0] = 81;
                                        Q1SendComand[1] = 13;
                                        break;
                                    case "S":
                                        // An S command of 8 characters with 'R' at index 3, the
                                        // form UPSShutdown builds such as "S03R0001", copies
                                        // characters 1-2 and 4-7 around the fixed byte into 9
                                        // bytes. An 8-character S command without 'R' there builds
                                        // nothing and leaves Q1SendComand as it was. Other lengths
                                        // copy two characters into 4 bytes.
                                        if (GUIServerRequest_SetCommand.Length == 8)
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(3, 1) == "R")
                                            {
                                                Q1SendComand = new byte[9];
                                                Q1SendComand[0] = 83;
                                                Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                                Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                                Q1SendComand[3] = 82;
                                                Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                                Q1SendComand[5] = Convert.ToByte(GUIServerRequest_SetCommand[5]);
                                                Q1SendComand[6] = Convert.ToByte(GUIServerRequest_SetCommand[6]);
                                                Q1SendComand[7] = Convert.ToByte(GUIServerRequest_SetCommand[7]);
                                                Q1SendComand[8] = 13;
                                            }
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[4];
                                            Q1SendComand[0] = 83;
                                            Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                            Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                            Q1SendComand[3] = 13;
                                        }
                                        break;
                                    case "R":
                                        // "Rf" gives 3 bytes. Other R commands copy four
                                        // characters into 6 bytes, so they need at least 5
                                        // characters.
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                        {
                                            Q1SendComand = new byte[3];
                                            Q1SendComand[0] = 82;
                                            Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                            Q1SendComand[2] = 13;
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[6];
                                            Q1SendComand[0] = 82;
                                            Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                            Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                            Q1SendComand[3] = Convert.ToByte(GUIServerRequest_SetCommand[3]);
                                            Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                            Q1SendComand[5] = 13;
                                        }
                                        break;
                                    case "C":
                                        // A 2-character C command builds a frame only for "CT".
                                        // Any other length builds the 2-byte frame, which is what
                                        // UPSShutdownClose's "C" produces.
                                        if (GUIServerRequest_SetCommand.Length == 2)
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                            {
                                                Q1SendComand = new byte[3];
                                                Q1SendComand[0] = 67;
                                                Q1SendComand[1] = 84;
                                                Q1SendComand[2] = 13;
                                            }
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[2];
                                            Q1SendComand[0] = 67;
                                            Q1SendComand[1] = 13;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Multi-unit frames place the unit byte just before the terminator. It
                        // defaults to 1.
                        byte mucNo = 1;
                        if (GUIServerRequest_SetCommand == null || GUIServerRequest_SetCommand == "")
                        {
                            // Regular poll: the unit byte comes from field 3 of the current row
                            // ("1" to "4"; anything else leaves 1). Unlike single mode, States1 is
                            // not changed here, because ReceiveByte advances it.
                            if (ConfigData[(MachineIndex - 1), 3] == "1")
                            {
                                mucNo = 1;
                            }
                            else if (ConfigData[(MachineIndex - 1), 3] == "2")
                            {
                                mucNo = 2;
                            }
                            else if (ConfigData[(MachineIndex - 1), 3] == "3")
                            {
                                mucNo = 3;
                            }
                            else if (ConfigData[(MachineIndex - 1), 3] == "4")
                            {
                                mucNo = 4;
                            }

                            // One frame per state, each 4 or 3 bytes, with the unit byte second to
                            // last. For unit 2 in state 3 the frame is 73, 2, 13.
                            switch (States1)
                            {
                                case 1:
                                    Q1SendComand = new byte[4];
                                    Q1SendComand[0] = 81;
                                    Q1SendComand[1] = 49;
                                    Q1SendComand[2] = mucNo;
                                    Q1SendComand[3] = 13;
                                    break;
                                case 2:
                                    Q1SendComand = new byte[4];
                                    Q1SendComand[0] = 81;
                                    Q1SendComand[1] = 50;
                                    Q1SendComand[2] = mucNo;
                                    Q1SendComand[3] = 13;
                                    break;
                                case 3:
                                    Q1SendComand = new byte[3];
                                    Q1SendComand[0] = 73;
                                    Q1SendComand[1] = mucNo;
                                    Q1SendComand[2] = 13;
                                    break;
                                case 4:
                                    Q1SendComand = new byte[3];
                                    Q1SendComand[0] = 70;
                                    Q1SendComand[1] = mucNo;
                                    Q1SendComand[2] = 13;
                                    break;
                            }
                        }
                        else
                        {
                            // Commands must have the form "<command>,<unit>". Unit "0" selects the
                            // forms without a unit byte for T, TL, short S, CT and C. Any other
                            // value outside "0" to "4" keeps 1.
                            TmpS = GUIServerRequest_SetCommand.Split(',');
                            if (TmpS[1] == "1") mucNo = 1;
                            else if (TmpS[1] == "2") mucNo = 2;
                            else if (TmpS[1] == "3") mucNo = 3;
                            else if (TmpS[1] == "4") mucNo = 4;
                            else if (TmpS[1] == "0") mucNo = 0;
                            if (TmpS[0] != "")
                            {
                                switch (TmpS[0].Substring(0, 1))
                                {
                                    case "T":
                                        if (TmpS[0] == "T")
                                        {
                                            // With unit 0 the frame matches the single-mode "T"
                                            // frame. Otherwise one byte longer, with the unit byte
                                            // inserted.
                                            if (mucNo == 0)
                                            {
                                                Q1SendComand = new byte[2];
                                                Q1SendComand[0] = 84;
                                                Q1SendComand[1] = 13;
                                            }
                                            else
                                            {
                                                Q1SendComand = new byte[3];
                                                Q1SendComand[0] = 84;
                                                Q1SendComand[1] = mucNo;
                                                Q1SendComand[2] = 13;
                                            }
                                        }
                                        else
                                        {
                                            if (TmpS[0].Substring(1, 1) == "L")
                                            {
                                                if (mucNo == 0)
                                                {
                                                    Q1SendComand = new byte[3];
                                                    Q1SendComand[0] = 84;
                                                    Q1SendComand[1] = 76;
                                                    Q1SendComand[2] = 13;
                                                }
                                                else
                                                {
                                                    Q1SendComand = new byte[4];
                                                    Q1SendComand[0] = 84;
                                                    Q1SendComand[1] = 76;
                                                    Q1SendComand[2] = mucNo;
                                                    Q1SendComand[3] = 13;
                                                }
                                            }
                                            else
                                            {
                                                Q1SendComand = new byte[5];
                                                Q1SendComand[0] = 84;
                                                Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                                Q1SendComand[2] = Convert.ToByte(TmpS[0][2]);
                                                Q1SendComand[3] = mucNo;
                                                Q1SendComand[4] = 13;
                                            }
                                        }
                                        break;
                                    case "Q":
                                        // Q always gets a unit byte, even when the unit is 0.
                                        Q1SendComand = new byte[3];
                                        Q1SendComand[0] = 81;
                                        Q1SendComand[1] = mucNo;
                                        Q1SendComand[2] = 13;
                                        break;
                                    case "S":
                                        // "S03R0001,2" gives 10 bytes: the digits, the fixed byte
                                        // at index 3, unit 2 and the terminator.
                                        if (TmpS[0].Length == 8)
                                        {
                                            if (TmpS[0].Substring(3, 1) == "R")
                                            {
                                                Q1SendComand = new byte[10];
                                                Q1SendComand[0] = 83;
                                                Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                                Q1SendComand[2] = Convert.ToByte(TmpS[0][2]);
                                                Q1SendComand[3] = 82;
                                                Q1SendComand[4] = Convert.ToByte(TmpS[0][4]);
                                                Q1SendComand[5] = Convert.ToByte(TmpS[0][5]);
                                                Q1SendComand[6] = Convert.ToByte(TmpS[0][6]);
                                                Q1SendComand[7] = Convert.ToByte(TmpS[0][7]);
                                                Q1SendComand[8] = mucNo;
                                                Q1SendComand[9] = 13;
                                            }
                                        }
                                        else
                                        {
                                            // A short S command follows the same unit-0 rule as T.
                                            if (mucNo == 0)
                                            {
                                                Q1SendComand = new byte[4];
                                                Q1SendComand[0] = 83;
                                                Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                                Q1SendComand[2] = Convert.ToByte(TmpS[0][2]);
                                                Q1SendComand[3] = 13;
                                            }
                                            else
                                            {
                                                Q1SendComand = new byte[5];
                                                Q1SendComand[0] = 83;
                                                Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                                Q1SendComand[2] = Convert.ToByte(TmpS[0][2]);
                                                Q1SendComand[3] = mucNo;
                                                Q1SendComand[4] = 13;
                                            }
                                        }
                                        break;
                                    case "R":
                                        // "Rf" copies only its second character and adds the unit
                                        // byte.
                                        if (TmpS[0].Substring(1, 1) == "f")
                                        {
                                            Q1SendComand = new byte[4];
                                            Q1SendComand[0] = 82;
                                            Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                            Q1SendComand[2] = mucNo;
                                            Q1SendComand[3] = 13;
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[7];
                                            Q1SendComand[0] = 82;
                                            Q1SendComand[1] = Convert.ToByte(TmpS[0][1]);
                                            Q1SendComand[2] = Convert.ToByte(TmpS[0][2]);
                                            Q1SendComand[3] = Convert.ToByte(TmpS[0][3]);
                                            Q1SendComand[4] = Convert.ToByte(TmpS[0][4]);
                                            Q1SendComand[5] = mucNo;
                                            Q1SendComand[6] = 13;
                                        }
                                        break;
                                    case "C":
                                        // "CT" with a unit gives 4 bytes. A lone "C", as sent by
                                        // UPSShutdownClose in multi mode, gives 3 bytes, or 2 when
                                        // the unit is 0.
                                        if (TmpS[0].Length == 2)
                                        {
                                            if (TmpS[0].Substring(1, 1) == "T")
                                            {
                                                if (mucNo == 0)
                                                {
                                                    Q1SendComand = new byte[3];
                                                    Q1SendComand[0] = 67;
                                                    Q1SendComand[1] = 84;
                                                    Q1SendComand[2] = 13;
                                                }
                                                else
                                                {
                                                    Q1SendComand = new byte[4];
                                                    Q1SendComand[0] = 67;
                                                    Q1SendComand[1] = 84;
                                                    Q1SendComand[2] = mucNo;
                                                    Q1SendComand[3] = 13;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (TmpS[0].Length == 1)
                                            {
                                                if (mucNo == 0)
                                                {
                                                    Q1SendComand = new byte[2];
                                                    Q1SendComand[0] = 67;
                                                    Q1SendComand[1] = 13;
                                                }
                                                else
                                                {
                                                    Q1SendComand = new byte[3];
                                                    Q1SendComand[0] = 67;
                                                    Q1SendComand[1] = mucNo;
                                                    Q1SendComand[2] = 13;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case "JBUS":
                    // JBUS requests are built as a list of values, then MyJBus appends the CRC and
                    // converts the list to bytes. Only the single-unit case builds a request.
                    ArrayList tmpList = new ArrayList();
                    tmpList.Clear();
                    if (AllSettingData[1] == "1")
                    {
                        String[] tmpStr = AllSettingData[2].Split(',');
                        // Field 3 of the first machine row is converted to SN, which leads every
                        // request.
                        int SN = Convert.ToInt16(tmpStr[3]);
                        //電池標準測試(VF)
                        switch (States1)
                        {
                            // Six requests in sequence. State 6 does not advance, so once it is
                            // reached the same request is rebuilt on every send.
                            case 1://清除測是相關資料
                                tmpList.Add(SN);
                                tmpList.Add(3);
                                tmpList.Add(0x10);//指令碼
                                tmpList.Add(0x00);
                                tmpList.Add(0x00);
                                tmpList.Add(12);
                                States1 = 2;
                                break;
                            case 2://寫入測試組數掃晴頻
                                tmpList.Add(SN);
                                tmpList.Add(3);
                                tmpList.Add(0x10);
                                tmpList.Add(0x20);
                                tmpList.Add(0x00);
                                tmpList.Add(4);
                                States1 = 3;
                                break;
                            case 3://寫入設備型號
                                tmpList.Add(SN);
                                tmpList.Add(3);
                                tmpList.Add(0x10);
                                tmpList.Add(0x40);
                                tmpList.Add(0x00);
                                tmpList.Add(4);
                                States1 = 4;
                                break;
                            case 4:
                                tmpList.Add(SN);
                                tmpList.Add(3);
                                tmpList.Add(0x10);
                                tmpList.Add(0x60);
                                tmpList.Add(0x00);
                                tmpList.Add(48);
                                States1 = 5;
                                break;
                            case 5://寫入Duration
                                tmpList.Add(SN);
                                tmpList.Add(3);
                                tmpList.Add(0x10);
                                tmpList.Add(0xE0);
                                tmpList.Add(0x00);
                                tmpList.Add(32);
                                States1 = 6;
                                break;
                            // The last request uses 6 as its second value where the others use 3.
                            case 6://啟動
                                tmpList.Add(SN);
                                tmpList.Add(6);
                                tmpList.Add(0x15);
                                tmpList.Add(0xB0);
                                tmpList.Add(0x00);
                                tmpList.Add(0x01);
                                break;
                        }
                        // The CRC is appended to the list before conversion, so GetSendData holds
                        // the complete frame.
                        MyJBus.AddCRC(ref tmpList);
                        MyJBus.ArrayToByte(tmpList);
                        // Register address for the reply check: 0x1000 plus twice byte 3 of the
                        // built frame. If that byte is 0x20, the result is 0x1000 + 0x40 = 0x1040.
                        MemAddress = (0x1000 + (MyJBus.GetSendData[3] * 2));

                    }
                    else
                    {
                    }
                    break;
                // Path used for schedule commands. In single mode it repeats the GUI formats; in
                // multi mode it fills the last two bytes in one place.
                case "Command":
                    if (AllSettingData[1] == "1")
                    {
                        if (GUIServerRequest_SetCommand != "")
                        {
                            switch (GUIServerRequest_SetCommand.Substring(0, 1))
                            {
                                case "T":
                                    if (GUIServerRequest_SetCommand == "T")
                                    {
                                        Q1SendComand = new byte[2];
                                        Q1SendComand[0] = 84;
                                        Q1SendComand[1] = 13;
                                    }
                                    else
                                    {
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                        {
                                            Q1SendComand = new byte[3];
                                            Q1SendComand[0] = 84;
                                            Q1SendComand[1] = 76;
                                            Q1SendComand[2] = 13;
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[4];
                                            Q1SendComand[0] = 84;
                                            Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                            Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                            Q1SendComand[3] = 13;
                                        }
                                    }
                                    break;
                                case "Q":
                                    Q1SendComand = new byte[2];
                                    Q1SendComand[0] = 81;
                                    Q1SendComand[1] = 13;
                                    break;
                                case "S":
                                    // Here any S command not of the 8-character R form becomes the
                                    // 4-byte two-character frame.
                                    if (GUIServerRequest_SetCommand.Length == 8 && GUIServerRequest_SetCommand.Substring(3, 1) == "R")
                                    {
                                        Q1SendComand = new byte[9];
                                        Q1SendComand[0] = 83;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        Q1SendComand[3] = 82;
                                        Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                        Q1SendComand[5] = Convert.ToByte(GUIServerRequest_SetCommand[5]);
                                        Q1SendComand[6] = Convert.ToByte(GUIServerRequest_SetCommand[6]);
                                        Q1SendComand[7] = Convert.ToByte(GUIServerRequest_SetCommand[7]);
                                        Q1SendComand[8] = 13;
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[4];
                                        Q1SendComand[0] = 83;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        Q1SendComand[3] = 13;
                                    }
                                    break;
                                case "R":
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                    {
                                        Q1SendComand = new byte[3];
                                        Q1SendComand[0] = 82;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = 13;
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[6];
                                        Q1SendComand[0] = 82;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        Q1SendComand[3] = Convert.ToByte(GUIServerRequest_SetCommand[3]);
                                        Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                        Q1SendComand[5] = 13;
                                    }
                                    break;
                                case "C":
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                    {
                                        Q1SendComand = new byte[3];
                                        Q1SendComand[0] = 67;
                                        Q1SendComand[1] = 84;
                                        Q1SendComand[2] = 13;
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[2];
                                        Q1SendComand[0] = 67;
                                        Q1SendComand[1] = 13;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        String[] tmpCmds;
                        byte mucNo = 1;
                        if (GUIServerRequest_SetCommand != "")
                        {
                            // The unit number is the text after the comma. "0" is not recognised
                            // here, so it stays 1.
                            tmpCmds = GUIServerRequest_SetCommand.Split(',');
                            if (tmpCmds[1] == "1") mucNo = 1;
                            else if (tmpCmds[1] == "2") mucNo = 2;
                            else if (tmpCmds[1] == "3") mucNo = 3;
                            else if (tmpCmds[1] == "4") mucNo = 4;
                            // The cases size each frame with two spare bytes at the end and fill
                            // only the leading bytes.
                            switch (GUIServerRequest_SetCommand.Substring(0, 1))
                            {
                                case "T":
                                    if (GUIServerRequest_SetCommand == "T")
                                    {
                                        Q1SendComand = new byte[3];
                                        Q1SendComand[0] = 84;
                                    }
                                    else
                                    {
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                        {
                                            Q1SendComand = new byte[4];
                                            Q1SendComand[0] = 84;
                                            Q1SendComand[1] = 76;
                                        }
                                        else
                                        {
                                            Q1SendComand = new byte[5];
                                            Q1SendComand[0] = 84;
                                            Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                            Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        }
                                    }
                                    break;
                                case "Q":
                                    Q1SendComand = new byte[3];
                                    Q1SendComand[0] = 81;
                                    break;
                                case "S":
                                    if (GUIServerRequest_SetCommand.Substring(3, 1) == "R")
                                    {
                                        Q1SendComand = new byte[10];
                                        Q1SendComand[0] = 83;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        Q1SendComand[3] = 82;
                                        Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                        Q1SendComand[5] = Convert.ToByte(GUIServerRequest_SetCommand[5]);
                                        Q1SendComand[6] = Convert.ToByte(GUIServerRequest_SetCommand[6]);
                                        Q1SendComand[7] = Convert.ToByte(GUIServerRequest_SetCommand[7]);
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[5];
                                        Q1SendComand[0] = 83;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                    }
                                    break;
                                case "R":
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                    {
                                        Q1SendComand = new byte[4];
                                        Q1SendComand[0] = 82;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[7];
                                        Q1SendComand[0] = 82;
                                        Q1SendComand[1] = Convert.ToByte(GUIServerRequest_SetCommand[1]);
                                        Q1SendComand[2] = Convert.ToByte(GUIServerRequest_SetCommand[2]);
                                        Q1SendComand[3] = Convert.ToByte(GUIServerRequest_SetCommand[3]);
                                        Q1SendComand[4] = Convert.ToByte(GUIServerRequest_SetCommand[4]);
                                    }
                                    break;
                                case "C":
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                    {
                                        Q1SendComand = new byte[4];
                                        Q1SendComand[0] = 67;
                                        Q1SendComand[1] = 84;
                                    }
                                    else
                                    {
                                        Q1SendComand = new byte[3];
                                        Q1SendComand[0] = 67;
                                    }
                                    break;
                            }
                            // The spare bytes are filled here. For example, "Q,2" gives the 3-byte
                            // frame 81, 2, 13.
                            Q1SendComand[Q1SendComand.Length - 2] = mucNo;
                            Q1SendComand[Q1SendComand.Length - 1] = 13;
                        }
                    }
                    break;
                case "new":
                    break;
            }
        }
        #endregion
        /**
         * read part of init files
         * 
         */
        #region 讀Config.co
        private void ReadSetting()
        {
            // Rereads only the setting lines. ConfigData, MachineCount and the link stay as they
            // were, which is enough for the mail and SMS changes that trigger this call.
            PrePath = SearchPath();
            if (File.Exists(PrePath + ConfigPath))
            {
                using (StreamReader Sr = new StreamReader(PrePath + ConfigPath, Encoding.Default))
                {
                    AllSettingData = File.ReadAllLines(PrePath + ConfigPath);
                    AllSettingData[8] = AllSettingData[8].Replace(' ', '_');
                }
            }
        }
        #endregion
        /**
         * UI != ""
         * if have connect machine to pass the UI status
         */
        #region DisConnect
        public void DisConnect()
        {
            // Tells the listeners that the current unit is down. Logging and alerts follow only on
            // the first disconnect since the last connect.
            NetString = "";
            NetString = "M" + MachineIndex.ToString() + ",Machine not connect";
            // The GUI is told only while its connection is up, and the remote server only while it
            // has a client.
            if (SocketServer.ConnectCorrect)
            {
                Socket.ServerSendCommand(NetString);
            }
            if (RemoteServer.NetClientCon)
            {
                NetSocketServer.ServerSendCommand(NetString);
            }

            if (MachineIndex == 1) { MachineName = "Machine1"; }
            else if (MachineIndex == 2) { MachineName = "Machine2"; }
            else if (MachineIndex == 3) { MachineName = "Machine3"; }
            else if (MachineIndex == 4) { MachineName = "Machine4"; }
            // Event 11 is logged and the pair of flags flips, so HaveConnect will report the next
            // connect.
            if (!EventDiscon[MachineIndex - 1])
            {
                MachineData0.AddEventToBank(MachineName, 11);
                EventDiscon[MachineIndex - 1] = true;
                EventCon[MachineIndex - 1] = false;
                string[] tmpinfo1 = AllSettingData[14].Split(',');
                // The mail body is "<UPS name>, <text>" and the SMS text is "<UPS name>,<text with
                // underscores>". Disconnect alerts use AllSettingData[14] and [30].
                String UPSName = ConfigData[MachineIndex - 1, 0];
                if (tmpinfo1[0] == "True")
                {
                    String[] from = AllSettingData[8].Split(',');
                    String[] smtp = AllSettingData[9].Split(',');
                    String[] to = AllSettingData[10].Split(',');
                    SendMail(from, smtp, to, UPSName + ", " + tmpinfo1[1]);
                }
                string[] tmpinfo4 = AllSettingData[30].Split(',');
                if (tmpinfo4[0] == "True")
                {
                    String[] smsGateway = AllSettingData[24].Split(',');
                    String[] smsAccount = AllSettingData[25].Split(',');
                    String cellphoneID = AllSettingData[26];
                    String APIID;
                    // Without a second gateway field the API id is empty.
                    if (smsGateway.Length == 1) { APIID = ""; }
                    else { APIID = smsGateway[1]; }
                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                    SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], UPSName + "," + phonestring, cellphoneID, APIID);
                }
            }
        }
        #endregion
        /**
         * event --> device connect
         * for GUI  set the ok icon.
         * but also for send mail or cell
         * 
         */
        #region HaveConnet
        public void HaveConnect()
        {
            // Reports the unit as connected to the GUI only; unlike DisConnect, nothing is sent to
            // the remote server.
            NetString = "";
            NetString = "M" + MachineIndex.ToString() + ",Machine connect";
            if (SocketServer.ConnectCorrect)
            {
                Socket.ServerSendCommand(NetString);
            }
            // Only the first connect since the last disconnect logs and alerts.
            if (!EventCon[MachineIndex - 1])
            {
                EventCon[MachineIndex - 1] = true;
                EventDiscon[MachineIndex - 1] = false;
                // Event 10 uses the current MachineName, which this method does not reassign.
                MachineData0.AddEventToBank(MachineName, 10);
                // Connect alerts use AllSettingData[13] for mail and [29] for SMS.
                string[] tmpinfo1 = AllSettingData[13].Split(',');
                String UPSName = ConfigData[MachineIndex - 1, 0];
                if (tmpinfo1[0] == "True")
                {
                    String[] from = AllSettingData[8].Split(',');
                    String[] smtp = AllSettingData[9].Split(',');
                    String[] To = AllSettingData[10].Split(',');
                    SendMail(from, smtp, To, UPSName + ", " + tmpinfo1[1]);
                }
                string[] tmpinfo4 = AllSettingData[29].Split(',');
                if (tmpinfo4[0] == "True")
                {
                    String[] smsGateway = AllSettingData[24].Split(',');
                    String[] smsAccount = AllSettingData[25].Split(',');
                    String cellphoneID = AllSettingData[26];
                    String APIID;
                    if (smsGateway.Length == 1) { APIID = ""; }
                    else { APIID = smsGateway[1]; }
                    String phonestring = tmpinfo4[1].Replace(" ", "_");
                    SenSMS(smsGateway[0], smsAccount[0], smsAccount[1], UPSName + "," + phonestring, cellphoneID, APIID);
                }
            }

        }
        #endregion
        /**
         * send mail for event trigger.
         * 
         */
        #region 傳email
        private void SendMail(String[] From, String[] SMTP, String[] To, String Body)
        {
            // The first field of each entry carries a fixed-length prefix that is cut off: 5
            // characters for the sender, 12 for the server and 3 for the recipient. The other
            // comma fields are used as they are.
            String from = From[0].Substring(5, From[0].Length - 5);
            String frompassword = From[1];
            String fromport = From[2];

            String smtp = SMTP[0].Substring(12, SMTP[0].Length - 12);
            String smtppassword = SMTP[1];

            String to = To[0].Substring(3, To[0].Length - 3);
            String toaccount = To[1];
            String toname = To[2];
            // Spaces in the recipient name become underscores so it stays one token.
            toname = toname.Replace(" ", "_");

            // Delivery is handed to a helper executable in the install folder. All values are
            // joined with single spaces in a fixed order that the helper must parse.
            Process p = new Process();
            // Surrounding double quotes are trimmed from PrePath before it is used as a folder.
            String exeDir = PrePath.Trim('"');
            string LASTcommand = from + " " + frompassword + " " + fromport + " " + smtp + " " + smtppassword + " " + to + " " + toaccount + " " + toname + " " + Body;
            p.StartInfo.FileName = exeDir + "\\MailTo.exe";		//設定要啟動的檔案
            p.StartInfo.WorkingDirectory = exeDir;
            p.StartInfo.Arguments = LASTcommand;
            p.StartInfo.UseShellExecute = false;		//關閉shell的使用
            // Start does not wait for the helper, and Close only releases this object's handle, so
            // the tick continues at once.
            p.Start();									//啟動程式
            p.Close();
        }
        #endregion
        /**
         * send cell phone for event trigger.
         * 
         */
        #region 傳簡訊
        private void SenSMS(String URL, String ID, String Password, String Content, String PhoneNum, String APIID)
        {
            Process p = new Process();
            String LASTcommand = "";
            String exeDir = PrePath.Trim('"');

            // Spaces in the content become underscores, so it stays one token in the argument
            // string.
            String[] TmpStr = Content.Split(' ');
            if (TmpStr.Length > 1)
            {
                Content = Content.Replace(" ", "_");
            }

            int postState;
            // Two specific gateway addresses map to modes 0 and 1. Any other address is mode 2,
            // the only mode that also passes APIID.
            if (URL == "http://www.every8d.com/")
            {
                postState = 0;
            }
            else if (URL == "http://www.VOIPcheap.com")
            {
                postState = 1;
            }
            else
            {
                postState = 2;
            }
            // Argument order: mode, account id, password, content, phone, and for mode 2 the API
            // id.
            if (postState == 2)
            {
                LASTcommand = postState + " " + ID + " " + Password + " " + Content + " " + PhoneNum + " " + APIID;

            }
            else
            {
                LASTcommand = postState + " " + ID + " " + Password + " " + Content + " " + PhoneNum;
            }
            p.StartInfo.FileName = exeDir + "\\SMSTo.exe";		//設定要啟動的檔案
            p.StartInfo.WorkingDirectory = exeDir;
            p.StartInfo.Arguments = LASTcommand;
            p.StartInfo.UseShellExecute = false;		//關閉shell的使用
            // Unlike SendMail, this helper is started without a window.
            p.StartInfo.CreateNoWindow = true;
            p.Start();									//啟動程式
            p.Close();
        }
        #endregion
        /**
         * DES decoding, not using.
         * 
         */
        #region 解密
        //把自己暗號編碼後字串解開,換回明文
        private String DeCode(String DeString)
        {
            byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] IVs = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // Base64 text to bytes, DES decryption with Keys and IVs, then the result is read as
            // UTF-8.
            byte[] inputBytes = Convert.FromBase64String(DeString);

            System.Security.Cryptography.DESCryptoServiceProvider mydes = new System.Security.Cryptography.DESCryptoServiceProvider();

            System.Security.Cryptography.ICryptoTransform mydesde = mydes.CreateDecryptor(Keys, IVs);
            byte[] OutByte = mydesde.TransformFinalBlock(inputBytes, 0, inputBytes.Length);

            return System.Text.Encoding.UTF8.GetString(OutByte);
        }
        #endregion
        /**
         * operation system shutdown event handler.
         * 
         */
        #region Windows shutdown 
        private void OSShutdownPowerFailueTimer_Tick(object sender, EventArgs e)
        {
            // Both countdown handlers end in OSShutdown; which timer fired makes no difference.
            OSShutdown();
        }
        private void OSShutdownBatteryLowTimer_Tick(object sender, EventArgs e)
        {
            OSShutdown();
        }
        #endregion
        /**
         * machine ups close, ups stop.
         * 
         */
        #region 時間到關機指令
        private void UPSShutdown(int min, String MachID, bool singleMach)
        {
            string tmpS;
            // Minutes are padded to at least two digits: 3 becomes "03" and 45 stays "45". 100
            // gives three digits, making a 9-character S command that MakeSendByte treats as the
            // short two-character form.
            String CommandNumber = min.ToString("00");
            // Single mode sends "S<mm>R0001", and multi mode adds ",<unit>" for MakeSendByte's
            // unit parsing.
            if (singleMach) { tmpS = "S" + CommandNumber + "R0001"; }
            else { tmpS = "S" + CommandNumber + "R0001," + MachID; }
            // Uses the current unit's protocol and sends at once, outside the normal SendByte
            // step.
            MakeSendByte(ConfigData[(MachineIndex - 1), 1], tmpS);
            ConnOBJ.SetCommand(Q1SendComand, true);
            // Event 7 is logged under the current MachineName.
            MachineData0.AddEventToBank(MachineName, 7);
        }

        private void UPSShutdownClose(String MachID, bool singleMach)
        {
            string tmpS;
            // "C" alone in single mode, "C,<unit>" in multi mode. Both map to the lone-C frames in
            // MakeSendByte.
            if (singleMach) { tmpS = "C"; }
            else { tmpS = "C," + MachID; }
            MakeSendByte(ConfigData[(MachineIndex - 1), 1], tmpS);
            ConnOBJ.SetCommand(Q1SendComand, true);
        }
        #endregion
        /**
        * shut down the local machine.
        */
        #region 時間到關機指令
        private void OSShutdown()
        {
            // Logs event 12 first, then calls DoExitWin(1) on a new shoutdown instance.
            MachineData0.AddEventToBank(MachineName, 12);
            new shoutdown().DoExitWin(1);
        }
        #endregion
        /**
         * read schedule for system.
         * open the shcedule.
         */
        #region ReadSchedule
        private void ReadSchedule()
        {
            System.Data.OleDb.OleDbConnection OleDbcnn = null;
            System.Data.OleDb.OleDbCommand OleDbcmd = null;
            System.Data.OleDb.OleDbDataReader OleDbdr = null;
            try
            {
                // Opens Data.mdb in PrePath through the Jet OLE DB provider.
                string cnn = "Provider=Microsoft.Jet.OLEDB.4.0 ;Data Source=" + PrePath + @"\Data.mdb;Jet OLEDB:Database Password=";
                OleDbcnn = new System.Data.OleDb.OleDbConnection(cnn);
                OleDbcnn.Open();
                string sql = "select * from Schedule";
                OleDbcmd = new System.Data.OleDb.OleDbCommand(sql, OleDbcnn);
                OleDbdr = OleDbcmd.ExecuteReader();
                int Count = 0;
                // The array is cleared only after the query succeeds. If opening or querying
                // fails, the previous rows stay, and the exception is swallowed.
                Array.Clear(ScheduleArray, 0, ScheduleArray.Length);
                while (OleDbdr.Read())
                {
                    // Columns 0-6 map one to one, and table column 8 goes into slot 7, the command
                    // text CheckSchedule sends. A 21st row overflows the array, and the swallowed
                    // exception leaves the first 20.
                    ScheduleArray[Count, 0] = OleDbdr[0].ToString();
                    ScheduleArray[Count, 1] = OleDbdr[1].ToString();
                    ScheduleArray[Count, 2] = OleDbdr[2].ToString();
                    ScheduleArray[Count, 3] = OleDbdr[3].ToString();
                    ScheduleArray[Count, 4] = OleDbdr[4].ToString();
                    ScheduleArray[Count, 5] = OleDbdr[5].ToString();
                    ScheduleArray[Count, 6] = OleDbdr[6].ToString();
                    ScheduleArray[Count, 7] = OleDbdr[8].ToString();
                    Count++;
                }
            }
            catch
            {
            }
            finally
            {
                OleDbcnn.Dispose();
                OleDbcnn.Close();
            }
        }
        #endregion
        /**
         * check schedule is any event!.
         * 
         */
        #region Check Schedule
        private void CheckSchedule()
        {
            // Counts rows up to the first null name slot. With 3 rows read, slots 3-19 are null
            // and Num becomes 3.
            int Num = ScheduleArray.GetLength(0);
            #region Check the Num
            for (int i = 0; i < ScheduleArray.GetLength(0); i++)
            {
                if (ScheduleArray[i, 0] == null)
                {
                    Num = i;
                    break;
                }
            }
            #endregion

            DateTime nowT = DateTime.Now;
            for (int i = 0; i < Num; i++)
            {
                // The due time is column 4's date-time plus the "hours:minutes" delay in column 6.
                // For example, 08:00 with "1:30" gives 09:30.
                String[] delayT = ScheduleArray[i, 6].Split(':');
                double hours = Convert.ToDouble(delayT[0]);
                double mins = Convert.ToDouble(delayT[1]);

                DateTime scheduleT = Convert.ToDateTime(ScheduleArray[i, 4]);
                scheduleT = scheduleT.AddHours(hours);
                DateTime doT = scheduleT.AddMinutes(mins);
                // Column 2 is the repeat rule: "NO" fires once on the due date, "Everyday" at the
                // due hour and minute each day, "Weekly" when column 5 equals today's DayOfWeek
                // name such as "Monday", and "Monthly" on the due day of the month. Other values
                // never fire.
                if (ScheduleArray[i, 2] == "NO")
                {
                    if (doT.Date == nowT.Date)
                    {
                        if (doT.Hour == nowT.Hour && doT.Minute == nowT.Minute)
                        {
                            // Single mode sends column 7 as it is. Multi mode appends ",<unit>",
                            // found by matching column 1 against the name field of
                            // AllSettingData[2] to [5].
                            if (AllSettingData[1] == "1")
                            {
                                ScheduleCommand = ScheduleArray[i, 7];
                            }
                            else
                            {
                                string tmpMacindex = "1";
                                // The command is reassigned on every pass, so the final text uses
                                // the unit of the last matching row, or "1" when none matches. A
                                // match on AllSettingData[3] gives ",2".
                                for (int j = 2; j < 6; j++)
                                {
                                    string[] tmpMachine = AllSettingData[j].Split(',');
                                    if (tmpMachine[0] == ScheduleArray[i, 1])
                                    {
                                        if (j == 2) { tmpMacindex = "1"; }
                                        else if (j == 3) { tmpMacindex = "2"; }
                                        else if (j == 4) { tmpMacindex = "3"; }
                                        else if (j == 5) { tmpMacindex = "4"; }
                                    }
                                    ScheduleCommand = ScheduleArray[i, 7] + "," + tmpMacindex;
                                }
                            }
                            // Only one command is kept. If several entries are due in the same
                            // minute, the last one in table order wins.
                            RunSchedule = true;
                        }
                    }
                }
                else if (ScheduleArray[i, 2] == "Everyday")
                {
                    // Everyday entries ignore the date and compare hour and minute only.
                    if (doT.Hour == nowT.Hour && doT.Minute == nowT.Minute)
                    {
                        if (AllSettingData[1] == "1")
                        {
                            ScheduleCommand = ScheduleArray[i, 7];
                        }
                        else
                        {
                            string tmpMacindex = "1";
                            for (int j = 2; j < 6; j++)
                            {
                                string[] tmpMachine = AllSettingData[j].Split(',');
                                if (tmpMachine[0] == ScheduleArray[i, 1])
                                {
                                    if (j == 2) { tmpMacindex = "1"; }
                                    else if (j == 3) { tmpMacindex = "2"; }
                                    else if (j == 4) { tmpMacindex = "3"; }
                                    else if (j == 5) { tmpMacindex = "4"; }
                                }
                                ScheduleCommand = ScheduleArray[i, 7] + "," + tmpMacindex;
                            }
                        }
                        RunSchedule = true;
                    }
                }
                else if (ScheduleArray[i, 2] == "Weekly")
                {
                    // Weekly entries also require column 5 to equal today's English day name.
                    if (ScheduleArray[i, 5] == nowT.DayOfWeek.ToString())
                    {
                        if (doT.Hour == nowT.Hour && doT.Minute == nowT.Minute)
                        {
                            if (AllSettingData[1] == "1")
                            {
                                ScheduleCommand = ScheduleArray[i, 7];
                            }
                            else
                            {
                                string tmpMacindex = "1";
                                for (int j = 2; j < 6; j++)
                                {
                                    string[] tmpMachine = AllSettingData[j].Split(',');
                                    if (tmpMachine[0] == ScheduleArray[i, 1])
                                    {
                                        if (j == 2) { tmpMacindex = "1"; }
                                        else if (j == 3) { tmpMacindex = "2"; }
                                        else if (j == 4) { tmpMacindex = "3"; }
                                        else if (j == 5) { tmpMacindex = "4"; }
                                    }
                                    ScheduleCommand = ScheduleArray[i, 7] + "," + tmpMacindex;
                                }
                            }
                            RunSchedule = true;
                        }
                    }
                }
                else if (ScheduleArray[i, 2] == "Monthly")
                {
                    // A due date on day 31 fires only in months that have a 31st.
                    if (doT.Day == nowT.Day)
                    {
                        if (doT.Hour == nowT.Hour && doT.Minute == nowT.Minute)
                        {
                            if (AllSettingData[1] == "1")
                            {
                                ScheduleCommand = ScheduleArray[i, 7];
                            }
                            else
                            {
                                string tmpMacindex = "1";
                                for (int j = 2; j < 6; j++)
                                {
                                    string[] tmpMachine = AllSettingData[j].Split(',');
                                    if (tmpMachine[0] == ScheduleArray[i, 1])
                                    {
                                        if (j == 2) { tmpMacindex = "1"; }
                                        else if (j == 3) { tmpMacindex = "2"; }
                                        else if (j == 4) { tmpMacindex = "3"; }
                                        else if (j == 5) { tmpMacindex = "4"; }
                                    }
                                    ScheduleCommand = ScheduleArray[i, 7] + "," + tmpMacindex;
                                }
                            }
                            RunSchedule = true;
                        }
                    }
                }
            }
        }
        #endregion
        /**
         * change setting for client
         * 
         */
        #region changeSetting
        private void changeSetting()
        {
            // Reload path for "General Setting Change": rereads the config, restarts at unit 1
            // with empty data stores, replaces the link and restarts the remote thread for the
            // mode. Noise-filter history, stored event flags and latches are kept.
            ReadConfig();
            // Unit 1 is forced before the row lookups below, so the link type again comes from the
            // first machine row.
            MachineIndex = 1;
            MachineData0 = new UPSDataType(0);
            MachineData1 = new UPSDataType(1);
            MachineData2 = new UPSDataType(2);
            MachineData3 = new UPSDataType(3);
            if (MachineIndex == 1) { MachineName = "Machine1"; }
            else if (MachineIndex == 2) { MachineName = "Machine2"; }
            else if (MachineIndex == 3) { MachineName = "Machine3"; }
            else if (MachineIndex == 4) { MachineName = "Machine4"; }
            if (AllSettingData[0] == "127.0.0.1")
            {
                if (ConfigData[(MachineIndex - 1), 2] == "USB")
                {
                    // The old link is disconnected before the replacement is created and wired to
                    // the same handlers.
                    ConnOBJ.DisConnect();
                    USBCLASS oUSBCLASS = new USBCLASS(0, 1);
                    oUSBCLASS.DisConnectEventHappen += new DisConnectEvent(DisConnect);
                    oUSBCLASS.ConnectEventHappen += new ConnectEvent(HaveConnect);
                    ConnOBJ = oUSBCLASS;
                }
                else
                {
                    ConnOBJ.DisConnect();
                    RS232 oRS232 = new RS232(ConfigData[MachineIndex - 1, 2], Convert.ToInt16(ConfigData[(MachineIndex - 1), 4]));
                    oRS232.DisConnectEventHappen += new DisConnectEvent(DisConnect);
                    oRS232.ConnectEventHappen += new ConnectEvent(HaveConnect);
                    ConnOBJ = oRS232;
                }
                // In local mode the server thread is restarted on the existing NetSocketServer.
                if (RemoteClientThread != null) { if (RemoteClientThread.IsAlive) { RemoteClientThread.Abort(); } }
                if (RemoteServerThread != null) { if (RemoteServerThread.IsAlive) { RemoteServerThread.Abort(); } }
                RemoteServerThread = new Thread(NetSocketServer.RemoteServerStart);
                RemoteServerThread.Start();
            }
            else
            {
                if (RemoteClientThread != null) { if (RemoteClientThread.IsAlive) { RemoteClientThread.Abort(); } }
                if (RemoteServerThread != null) { if (RemoteServerThread.IsAlive) { RemoteServerThread.Abort(); } }
                RemoteClientThread = new Thread(NetSocketClient.RemoteClientStart);
                RemoteClientThread.Start();
            }
        }
        #endregion

        /**
         * delete the expired records in the db.
         * 
         */
        #region DBClear
        private void DBClear(String Sdays, String machineNumber)
        {
            System.Data.OleDb.OleDbConnection myAccessConn = null;
            System.Data.OleDb.OleDbCommand myAccessCommand = null;

            // Retention in days; with "30", rows dated before the day 30 days ago are deleted.
            int tmpDays = Convert.ToInt16(Sdays);
            DateTime ExpireDT = DateTime.Now.AddDays(-tmpDays);
            try
            {
                // This connection uses the |DataDirectory| location, while ReadSchedule builds its
                // path from PrePath.
                String ConnectionAccessStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Data.mdb";
                myAccessConn = new System.Data.OleDb.OleDbConnection(ConnectionAccessStr);
                myAccessConn.Open();
                String AccessQuery;
                int Counts;
                // Tables are purged cumulatively by machine count: "1" purges Machine0 only, "3"
                // purges Machine0 to Machine2 and "4" purges all four. Any other count purges
                // nothing.
                if (machineNumber == "1" || machineNumber == "2" || machineNumber == "3" || machineNumber == "4")
                {
                    // Both sides are compared as zero-padded yyyy/MM/dd strings, so text order
                    // equals date order. The expiry day itself is kept because the test is
                    // strictly less-than.
                    AccessQuery = "Delete From Machine0 Where Format(date, 'yyyy/MM/dd')<'" + ExpireDT.ToString("yyyy/MM/dd") + "'";
                    myAccessCommand = new System.Data.OleDb.OleDbCommand(AccessQuery, myAccessConn);
                    Counts = myAccessCommand.ExecuteNonQuery();
                }
                if (machineNumber == "2" || machineNumber == "3" || machineNumber == "4")
                {
                    AccessQuery = "";
                    AccessQuery = "Delete From Machine1 Where Format(date, 'yyyy/MM/dd')<'" + ExpireDT.ToString("yyyy/MM/dd") + "'";
                    myAccessCommand = new System.Data.OleDb.OleDbCommand(AccessQuery, myAccessConn);
                    Counts = myAccessCommand.ExecuteNonQuery();
                }
                if (machineNumber == "3" || machineNumber == "4")
                {
                    AccessQuery = "";
                    AccessQuery = "Delete From Machine2 Where Format(date, 'yyyy/MM/dd')<'" + ExpireDT.ToString("yyyy/MM/dd") + "'";
                    myAccessCommand = new System.Data.OleDb.OleDbCommand(AccessQuery, myAccessConn);
                    Counts = myAccessCommand.ExecuteNonQuery();
                }
                if (machineNumber == "4")
                {
                    AccessQuery = "";
                    AccessQuery = "Delete From Machine3 Where Format(date, 'yyyy/MM/dd')<'" + ExpireDT.ToString("yyyy/MM/dd") + "'";
                    myAccessCommand = new System.Data.OleDb.OleDbCommand(AccessQuery, myAccessConn);
                    Counts = myAccessCommand.ExecuteNonQuery();
                }
            }
            catch
            {
            }
            finally
            {
                // Errors are swallowed, and the connection is closed whether or not a delete
                // failed.
                if (myAccessConn != null) myAccessConn.Close();
                if (myAccessCommand != null) myAccessCommand.Dispose();
            }
        }
        #endregion
        /**
         * check interface is noise.
         * 
         */
        #region Q1NoiseCheck
        private String Q1NoiseCheck(String Q1data)
        {
            // Smooths a 47-character status frame. The first call stores it as the baseline. Later
            // calls accept a field if it changed by 5% or less, or once it has been out of range
            // three times in a row. The rebuilt frame uses the accepted values.
            string Q1String = "";
            // A zero first field is read as having no baseline, so a frame whose first field is 0
            // is stored again as a fresh baseline.
            if (Q1dataBuffer[0].ToString() == "0")
            {
                #region 儲存第一筆資料為基準 且不執行濾波
                // Field layout by character position: 1-5, 7-11 and 13-17 are five-character
                // numbers, 19-21 is three digits, 23-26, 28-31 and 33-36 are four characters, and
                // the eight flag characters sit at 38-45. Parsing uses the zh-TW number format.
                Q1dataBuffer[0] = float.Parse(Q1data.Substring(1, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[1] = float.Parse(Q1data.Substring(7, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[2] = float.Parse(Q1data.Substring(13, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[3] = float.Parse(Q1data.Substring(19, 3), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[4] = float.Parse(Q1data.Substring(23, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[5] = float.Parse(Q1data.Substring(28, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1dataBuffer[6] = float.Parse(Q1data.Substring(33, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1FlagBuffer[0] = Q1data.Substring(38, 1);
                Q1FlagBuffer[1] = Q1data.Substring(39, 1);
                Q1FlagBuffer[2] = Q1data.Substring(40, 1);
                Q1FlagBuffer[3] = Q1data.Substring(41, 1);
                Q1FlagBuffer[4] = Q1data.Substring(42, 1);
                Q1FlagBuffer[5] = Q1data.Substring(43, 1);
                Q1FlagBuffer[6] = Q1data.Substring(44, 1);
                Q1FlagBuffer[7] = Q1data.Substring(45, 1);

                string VbatTemp = "";
                // The sixth field keeps three significant digits: 13.4 becomes "13.4" and 2.05
                // becomes "2.05".
                if (Q1dataBuffer[5] >= 10) { VbatTemp = Q1dataBuffer[5].ToString("00.0"); }
                else { VbatTemp = Q1dataBuffer[5].ToString("0.00"); }

                // Rebuilt layout: the first three fields as 000.0, the fourth as 000, then 00.0,
                // the sixth as above and 00.0, with single spaces between, then the eight flags.
                // Values wider than these formats lengthen the text.
                string[] tmp = { Q1dataBuffer[0].ToString("000.0"), " ", 
											   Q1dataBuffer[1].ToString("000.0"), " ", 
											   Q1dataBuffer[2].ToString("000.0"), " ", 
											   Q1dataBuffer[3].ToString("000"), " ", 
											   Q1dataBuffer[4].ToString("00.0"), " ", 
											   VbatTemp, " ", 
											   Q1dataBuffer[6].ToString("00.0"), " ", 
											   Q1FlagBuffer[0], 
											   Q1FlagBuffer[1],
											   Q1FlagBuffer[2],
											   Q1FlagBuffer[3],
											   Q1FlagBuffer[4],
											   Q1FlagBuffer[5],
											   Q1FlagBuffer[6],
											   Q1FlagBuffer[7]};

                Q1String = String.Concat(tmp);
                // Start and end characters are restored, so character positions match the input
                // frame when the values fit their widths.
                return '(' + Q1String + '\r';
                #endregion
            }
            else
            {
                #region 儲存新資料Q1NewData
                // Newest values, parsed with the same positions as the baseline.
                Q1NewData[0] = float.Parse(Q1data.Substring(1, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[1] = float.Parse(Q1data.Substring(7, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[2] = float.Parse(Q1data.Substring(13, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[3] = float.Parse(Q1data.Substring(19, 3), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[4] = float.Parse(Q1data.Substring(23, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[5] = float.Parse(Q1data.Substring(28, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewData[6] = float.Parse(Q1data.Substring(33, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1NewFlag[0] = Q1data.Substring(38, 1);
                Q1NewFlag[1] = Q1data.Substring(39, 1);
                Q1NewFlag[2] = Q1data.Substring(40, 1);
                Q1NewFlag[3] = Q1data.Substring(41, 1);
                Q1NewFlag[4] = Q1data.Substring(42, 1);
                Q1NewFlag[5] = Q1data.Substring(43, 1);
                Q1NewFlag[6] = Q1data.Substring(44, 1);
                Q1NewFlag[7] = Q1data.Substring(45, 1);

                #endregion
                #region 比較新舊資料是否在範圍內
                for (int j = 0; j < 7; j++)
                {
                    // Percent change against the accepted value. 220.0 to 240.0 is 20 / 220 * 100,
                    // about 9.1, which is above 5, so the count rises and 220.0 is kept; the third
                    // such reading in a row replaces it, and an in-range reading resets the count.
                    // With an accepted 0 the float division gives infinity (counted) or, for 0 to
                    // 0, NaN (accepted).
                    if (Math.Abs(Q1NewData[j] - Q1dataBuffer[j]) / Q1dataBuffer[j] * 100 > 5)
                    {
                        ChangeCount[j]++;
                        if (ChangeCount[j] == 3)
                        {
                            Q1dataBuffer[j] = Q1NewData[j];
                            ChangeCount[j] = 0;
                        }
                    }
                    else
                    {
                        Q1dataBuffer[j] = Q1NewData[j];
                        ChangeCount[j] = 0;
                    }
                }
                // Flags use the same three-in-a-row rule on any character change, with counters
                // 7-14.
                for (int j = 0; j < 8; j++)
                {
                    if (Q1NewFlag[j] != Q1FlagBuffer[j])
                    {
                        ChangeCount[j + 7]++;
                        if (ChangeCount[j + 7] == 3)
                        {
                            Q1FlagBuffer[j] = Q1NewFlag[j];
                            ChangeCount[j + 7] = 0;
                        }
                    }
                    else
                    {
                        Q1FlagBuffer[j] = Q1NewFlag[j];
                        ChangeCount[j + 7] = 0;
                    }
                }
                #endregion

                string VbatTemp = "";
                if (Q1dataBuffer[5] >= 10) { VbatTemp = Q1dataBuffer[5].ToString("00.0"); }
                else { VbatTemp = Q1dataBuffer[5].ToString("0.00"); }

                string[] tmp = { Q1dataBuffer[0].ToString("000.0"), " ", 
											   Q1dataBuffer[1].ToString("000.0"), " ", 
											   Q1dataBuffer[2].ToString("000.0"), " ", 
											   Q1dataBuffer[3].ToString("000"), " ", 
											   Q1dataBuffer[4].ToString("00.0"), " ", 
											   VbatTemp, " ", 
											   Q1dataBuffer[6].ToString("00.0"), " ", 
											   Q1FlagBuffer[0], 
											   Q1FlagBuffer[1],
											   Q1FlagBuffer[2],
											   Q1FlagBuffer[3],
											   Q1FlagBuffer[4],
											   Q1FlagBuffer[5],
											   Q1FlagBuffer[6],
											   Q1FlagBuffer[7]};

                Q1String = String.Concat(tmp);
                return '(' + Q1String + '\r';

            }
        }
        #endregion

        #region MultiMode
        /// <summary>
        /// Same filter with a separate baseline and counters for each unit. number is the 1-based
        /// unit index, 1 to 4.
        /// </summary>
        private String Q1MultiNoiseCheck(String Q1data, int number)
        {
            string Q1String = "";
            // Each unit's baseline is tested on its own first field, so a new unit starts without
            // filtering.
            if (Q1MultidataBuffer[number - 1, 0] == 0)
            {
                #region 儲存第一筆資料為基準 且不執行濾波
                Q1MultidataBuffer[number - 1, 0] = float.Parse(Q1data.Substring(1, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 1] = float.Parse(Q1data.Substring(7, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 2] = float.Parse(Q1data.Substring(13, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 3] = float.Parse(Q1data.Substring(19, 3), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 4] = float.Parse(Q1data.Substring(23, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 5] = float.Parse(Q1data.Substring(28, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultidataBuffer[number - 1, 6] = float.Parse(Q1data.Substring(33, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiFlagBuffer[number - 1, 0] = Q1data.Substring(38, 1);
                Q1MultiFlagBuffer[number - 1, 1] = Q1data.Substring(39, 1);
                Q1MultiFlagBuffer[number - 1, 2] = Q1data.Substring(40, 1);
                Q1MultiFlagBuffer[number - 1, 3] = Q1data.Substring(41, 1);
                Q1MultiFlagBuffer[number - 1, 4] = Q1data.Substring(42, 1);
                Q1MultiFlagBuffer[number - 1, 5] = Q1data.Substring(43, 1);
                Q1MultiFlagBuffer[number - 1, 6] = Q1data.Substring(44, 1);
                Q1MultiFlagBuffer[number - 1, 7] = Q1data.Substring(45, 1);

                string VbatTemp = "";
                if (Q1MultidataBuffer[number - 1, 5] >= 10) { VbatTemp = Q1MultidataBuffer[number - 1, 5].ToString("00.0"); }
                else { VbatTemp = Q1MultidataBuffer[number - 1, 5].ToString("0.00"); }

                string[] tmp = { Q1MultidataBuffer[number - 1, 0].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 1].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 2].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 3].ToString("000"), " ", 
											   Q1MultidataBuffer[number - 1, 4].ToString("00.0"), " ", 
											   VbatTemp, " ", 
											   Q1MultidataBuffer[number - 1, 6].ToString("00.0"), " ", 
											   Q1MultiFlagBuffer[number - 1, 0], 
											   Q1MultiFlagBuffer[number - 1, 1],
											   Q1MultiFlagBuffer[number - 1, 2],
											   Q1MultiFlagBuffer[number - 1, 3],
											   Q1MultiFlagBuffer[number - 1, 4],
											   Q1MultiFlagBuffer[number - 1, 5],
											   Q1MultiFlagBuffer[number - 1, 6],
											   Q1MultiFlagBuffer[number - 1, 7]};

                Q1String = String.Concat(tmp);
                return '(' + Q1String + '\r';
                #endregion
            }
            else
            {
                #region 儲存新資料Q1NewData
                Q1MultiNewData[0] = float.Parse(Q1data.Substring(1, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[1] = float.Parse(Q1data.Substring(7, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[2] = float.Parse(Q1data.Substring(13, 5), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[3] = float.Parse(Q1data.Substring(19, 3), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[4] = float.Parse(Q1data.Substring(23, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[5] = float.Parse(Q1data.Substring(28, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewData[6] = float.Parse(Q1data.Substring(33, 4), new System.Globalization.CultureInfo("zh-TW").NumberFormat);
                Q1MultiNewFlag[0] = Q1data.Substring(38, 1);
                Q1MultiNewFlag[1] = Q1data.Substring(39, 1);
                Q1MultiNewFlag[2] = Q1data.Substring(40, 1);
                Q1MultiNewFlag[3] = Q1data.Substring(41, 1);
                Q1MultiNewFlag[4] = Q1data.Substring(42, 1);
                Q1MultiNewFlag[5] = Q1data.Substring(43, 1);
                Q1MultiNewFlag[6] = Q1data.Substring(44, 1);
                Q1MultiNewFlag[7] = Q1data.Substring(45, 1);

                #endregion
                #region 比較新舊資料是否在範圍內
                for (int j = 0; j < 7; j++)
                {
                    // Same 5% rule per unit. A unit's counts are untouched while other units are
                    // polled.
                    if (Math.Abs(Q1MultiNewData[j] - Q1MultidataBuffer[number - 1, j]) / Q1MultidataBuffer[number - 1, j] * 100 > 5)
                    {
                        MultiChangeCount[(number - 1), j]++;
                        if (MultiChangeCount[(number - 1), j] == 3)
                        {
                            Q1MultidataBuffer[number - 1, j] = Q1MultiNewData[j];
                            MultiChangeCount[(number - 1), j] = 0;
                        }
                    }
                    else
                    {
                        Q1MultidataBuffer[number - 1, j] = Q1MultiNewData[j];
                        MultiChangeCount[(number - 1), j] = 0;
                    }
                }
                for (int j = 0; j < 8; j++)
                {
                    // Flag changes per unit, with counters 7-14 of that unit's row.
                    if (Q1MultiNewFlag[j] != Q1MultiFlagBuffer[number - 1, j])
                    {
                        MultiChangeCount[(number - 1), (j + 7)]++;
                        if (MultiChangeCount[(number - 1), (j + 7)] == 3)
                        {
                            Q1MultiFlagBuffer[number - 1, j] = Q1MultiNewFlag[j];
                            MultiChangeCount[(number - 1), (j + 7)] = 0;
                        }
                    }
                    else
                    {
                        Q1MultiFlagBuffer[number - 1, j] = Q1MultiNewFlag[j];
                        MultiChangeCount[(number - 1), (j + 7)] = 0;
                    }
                }
                #endregion

                string VbatTemp = "";
                if (Q1MultidataBuffer[number - 1, 5] >= 10) { VbatTemp = Q1MultidataBuffer[number - 1, 5].ToString("00.0"); }
                else { VbatTemp = Q1MultidataBuffer[number - 1, 5].ToString("0.00"); }

                string[] tmp = { Q1MultidataBuffer[number - 1, 0].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 1].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 2].ToString("000.0"), " ", 
											   Q1MultidataBuffer[number - 1, 3].ToString("000"), " ", 
											   Q1MultidataBuffer[number - 1, 4].ToString("00.0"), " ", 
											   VbatTemp, " ", 
											   Q1MultidataBuffer[number - 1, 6].ToString("00.0"), " ", 
											   Q1MultiFlagBuffer[number - 1, 0], 
											   Q1MultiFlagBuffer[number - 1, 1],
											   Q1MultiFlagBuffer[number - 1, 2],
											   Q1MultiFlagBuffer[number - 1, 3],
											   Q1MultiFlagBuffer[number - 1, 4],
											   Q1MultiFlagBuffer[number - 1, 5],
											   Q1MultiFlagBuffer[number - 1, 6],
											   Q1MultiFlagBuffer[number - 1, 7]};

                Q1String = String.Concat(tmp);
                return '(' + Q1String + '\r';
            }
        }
        #endregion
        /**
         * UI need the rate parameter.
         * 
         */
        #region FtoMultiLan
        private String FtoMultiLan(String Fdata)
        {
            // Drops the leading marker and splits on spaces. The fourth piece still carries the
            // trailing terminator, which float.Parse accepts as trailing white space.
            Fdata = Fdata.Substring(1, Fdata.Length - 1);
            string[] tmpStr = Fdata.Split(" ".ToCharArray());
            float tmp1 = float.Parse(tmpStr[0], new System.Globalization.CultureInfo("zh-TW").NumberFormat);
            float tmp2 = float.Parse(tmpStr[1], new System.Globalization.CultureInfo("zh-TW").NumberFormat);
            float tmp3 = float.Parse(tmpStr[2], new System.Globalization.CultureInfo("zh-TW").NumberFormat);
            float tmp4 = float.Parse(tmpStr[3], new System.Globalization.CultureInfo("zh-TW").NumberFormat);
            String Vlo = "";
            // The third value below 100 gets two decimals and otherwise one: 24 becomes "24.00"
            // and 120 becomes "120.0", both five characters.
            if (tmp3 < 100) { Vlo = tmp3.ToString("00.00"); }
            else { Vlo = tmp3.ToString("000.0"); }

            // Example output: "#220.0 005 24.00 50.0" followed by the terminator, 22 characters
            // when the values fit their widths, the same length the ratings reply check expects.
            string[] tmps = { tmp1.ToString("000.0"), " ",
									tmp2.ToString("000"), " ",
									Vlo, " ",
									tmp4.ToString("00.0")};

            String AllS = String.Concat(tmps);
            // The marker and terminator are added back, so remote mode can find "#" at index 9
            // after the "M<n>,FData," prefix.
            return '#' + AllS + '\r';
        }
        #endregion

    }
}
