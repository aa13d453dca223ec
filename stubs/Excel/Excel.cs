// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program not available here):
// keeps the cells it is given and SaveCopyAs writes them to the file as tab-separated text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum Constants { xlCenter = -4108 }

    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131 }

    public class Application
    {
        internal SortedDictionary<int, SortedDictionary<int, object>> cells = new SortedDictionary<int, SortedDictionary<int, object>>();

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public bool DisplayAlerts { get; set; }
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; private set; }
        public Range Cells { get { return new Range(this); } }

        public Range get_Range(object cell1, object cell2)
        {
            return new Range(this);
        }

        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private Application app;
        private List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        public Workbook Add(object template)
        {
            books.Add(new Workbook(app));
            return books[books.Count - 1];
        }

        public Workbook this[object index] { get { return books[Convert.ToInt32(index) - 1]; } }
    }

    public class Workbook
    {
        private Application app;

        internal Workbook(Application app)
        {
            this.app = app;
        }

        public void SaveCopyAs(object filename)
        {
            int cols = app.cells.Values.Select(r => r.Keys.Max()).DefaultIfEmpty(0).Max();
            int rows = app.cells.Keys.DefaultIfEmpty(0).Max();
            List<string> lines = new List<string>();
            for (int r = 1; r <= rows; r++)
            {
                string[] line = new string[cols];
                for (int c = 1; c <= cols; c++)
                {
                    object v = null;
                    if (app.cells.ContainsKey(r))
                    {
                        app.cells[r].TryGetValue(c, out v);
                    }
                    line[c - 1] = Convert.ToString(v);
                }
                lines.Add(string.Join("\t", line));
            }
            File.WriteAllLines(filename.ToString(), lines);
        }
    }

    public class Range
    {
        private Application app;

        internal Range(Application app)
        {
            this.app = app;
            Font = new Font();
            Interior = new Interior();
        }

        public object this[object row, object column]
        {
            get
            {
                object v = null;
                int r = Convert.ToInt32(row);
                if (app.cells.ContainsKey(r))
                {
                    app.cells[r].TryGetValue(Convert.ToInt32(column), out v);
                }
                return v;
            }
            set
            {
                int r = Convert.ToInt32(row);
                if (!app.cells.ContainsKey(r))
                {
                    app.cells[r] = new SortedDictionary<int, object>();
                }
                app.cells[r][Convert.ToInt32(column)] = value;
            }
        }

        public object MergeCells { get; set; }
        public object HorizontalAlignment { get; set; }
        public object NumberFormatLocal { get; set; }
        public Font Font { get; private set; }
        public Interior Interior { get; private set; }
        public Range EntireColumn { get { return this; } }

        public object AutoFit()
        {
            return true;
        }
    }

    public class Font
    {
        public object FontStyle { get; set; }
    }

    public class Interior
    {
        public object ColorIndex { get; set; }
    }
}
