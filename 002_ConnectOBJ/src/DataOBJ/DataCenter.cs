/*
 * Serves as an abstract base for storing data in a Jet database through OLE DB. Constructing with
 * an index opens the shared connection and ensures a table named Machine plus that index exists,
 * copying it from table base when missing. The index is then stored in IndexMun. Subclasses
 * implement the abstract write methods, and Close releases the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DataOBJ
{
    //把數據保存進數據庫
    public abstract class DataCenter
    {
        //構建一個數據庫鏈接
        protected OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\Data.mdb");
        //構建一個數據庫表名
        protected string MyTableName;

        //设置或取兼容端口号
        protected int M_IndexMun = 0;

        public DataCenter() { }

        //構建函數 初始化數據庫
        public DataCenter(int Index) {
            // Leaves the connection open until Close. Calling InitDataBase again while it is open
            // makes OleDbConnection.Open throw.
            InitDataBase(Index);
        }

        //關閉數據中心
        public void Close() {
            conn.Close();
        }
        //初始化數據庫
        protected void InitDataBase(int Index) {
            //構建要創建的數據庫名
            MyTableName = "Machine" + Index.ToString();
            bool MyTableExist = false;
            //打開一個數據庫
            conn.Open();
            // The TABLE restriction lists only user tables, not views or system tables.
            DataTable dt = conn.GetOleDbSchemaTable
                (OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            foreach (DataRow dr in dt.Rows) {
                // This is an exact, case-sensitive match, so Index 3 looks for Machine3.
                if (MyTableName == dr["TABLE_NAME"].ToString()) {
                    MyTableExist = true;
                    break;
                }
            }
            if (!MyTableExist) {
                //copy數據庫
                OleDbCommand cmd = new OleDbCommand(
                    "SELECT * Into [" + MyTableName +
                    "] From [base]", conn);
                // SELECT INTO creates the table with base's columns and copies its rows.
                cmd.ExecuteNonQuery();
            }
            IndexMun = Index;
        }

        //添加數據到數據庫
        public abstract void AddToBank();
        public abstract void AddEventToBank(String MachineName, int Index);

        //把數據傳入系統
        public abstract void ReceiveToData (String Receive,String ConnPort);

        //设置或取兼容端口号 例如IndexMun==0，端口为COM1;IndexMun==1，端口为COM2
        public int IndexMun
        {
            get {
                return M_IndexMun;
            }
            set {
                M_IndexMun = value;
            }
        }
    }
}
