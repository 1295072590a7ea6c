// Stand-in for Syncfusion.XlsIO: the engine, workbooks, worksheets and ranges, the tables (list objects)
// and pivot tables the program names over a sheet's used range, and the enums it sets. Cells keep what is
// written to them; styles are kept but not rendered. SaveAs writes each sheet's cells as tab-separated
// lines under a "[sheet name]" line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel97to2003, Excel2007, Excel2010, Excel2013, Excel2016 }
    public enum TableBuiltInStyles { None, TableStyleMedium3 }
    public enum PivotBuiltInStyles { None, PivotStyleMedium3 }
    public enum PivotAxisTypes { None, Row, Column, Page, Data }
    public enum PivotSubtotalTypes { None, Sum, Max, Min, Count, Average }
    [Flags] public enum ExcelIgnoreError { None = 0, NumberAsText = 1 }

    public class ExcelEngine : IDisposable
    {
        public ExcelEngine() { Excel = new Application(); }
        public IApplication Excel { get; private set; }
        public void Dispose() { }
    }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook Create(int sheetCount);
        IWorkbook this[int index] { get; }
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        ExcelVersion Version { get; set; }
        IPivotCaches PivotCaches { get; }
        void SaveAs(string fileName);
        void SaveAs(string fileName, string separator);
        void Close();
    }

    public interface IWorksheets : IEnumerable<IWorksheet>
    {
        IWorksheet this[int index] { get; }
        int Count { get; }
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        IRange Range { get; }
        IRange UsedRange { get; }
        IRange[] Rows { get; }
        IRange[] Columns { get; }
        IRange this[string address] { get; }
        IRange this[int row, int column] { get; }
        IListObjects ListObjects { get; }
        IPivotTables PivotTables { get; }
        bool IsGridLinesVisible { get; set; }
        int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool preserveTypes);
        void DeleteColumn(int index);
    }

    public interface IRange : IEnumerable<IRange>
    {
        int Row { get; }
        int Column { get; }
        int LastRow { get; }
        int LastColumn { get; }
        string AddressLocal { get; }
        IRange[] Rows { get; }
        IRange[] Cells { get; }
        string Text { get; set; }
        string DisplayText { get; }
        object Value2 { get; set; }
        IStyle CellStyle { get; set; }
        double ColumnWidth { get; set; }
        ExcelIgnoreError IgnoreErrorOptions { get; set; }
    }

    public interface IStyle
    {
        IFont Font { get; }
        string NumberFormat { get; set; }
    }

    public interface IFont { bool Bold { get; set; } }

    public interface IListObjects { IListObject Create(string name, IRange range); }
    public interface IListObject { string Name { get; } IRange Location { get; } TableBuiltInStyles BuiltInTableStyle { get; set; } }
    public interface IPivotCaches { IPivotCache Add(IRange range); }
    public interface IPivotCache { IRange SourceRange { get; } }
    public interface IPivotTables { IPivotTable Add(string name, IRange location, IPivotCache cache); }

    public interface IPivotTable
    {
        string Name { get; }
        IPivotFields Fields { get; }
        IPivotDataFields DataFields { get; }
        PivotBuiltInStyles BuiltInStyle { get; set; }
        bool ShowColumnGrand { get; set; }
    }

    public interface IPivotFields : IEnumerable<IPivotField>
    {
        IPivotField this[int index] { get; }
        int Count { get; }
    }

    public interface IPivotField
    {
        string Name { get; }
        PivotAxisTypes Axis { get; set; }
        PivotSubtotalTypes Subtotals { get; set; }
    }

    public interface IPivotDataField { string Name { get; } IPivotField Field { get; } PivotSubtotalTypes Subtotal { get; } }
    public interface IPivotDataFields : IEnumerable<IPivotDataField> { IPivotDataField Add(IPivotField field, string name, PivotSubtotalTypes subtotal); int Count { get; } }

    internal sealed class Application : IApplication, IWorkbooks
    {
        public ExcelVersion DefaultVersion { get; set; }
        public IWorkbooks Workbooks { get { return this; } }
        private readonly List<IWorkbook> m_books = new List<IWorkbook>();
        public IWorkbook Create(int sheetCount) { var book = new Workbook(sheetCount, DefaultVersion); m_books.Add(book); return book; }
        public IWorkbook this[int index] { get { return m_books[index]; } }
    }

    internal sealed class Workbook : IWorkbook, IWorksheets, IPivotCaches
    {
        private readonly List<Worksheet> m_sheets = new List<Worksheet>();

        public Workbook(int sheetCount, ExcelVersion version)
        {
            for (int i = 0; i < sheetCount; i++)
                m_sheets.Add(new Worksheet("Sheet" + (i + 1)));
            Version = version;
        }

        public IWorksheets Worksheets { get { return this; } }
        public ExcelVersion Version { get; set; }
        public IPivotCaches PivotCaches { get { return this; } }
        public IWorksheet this[int index] { get { return m_sheets[index]; } }
        public int Count { get { return m_sheets.Count; } }
        public IEnumerator<IWorksheet> GetEnumerator() { return m_sheets.Cast<IWorksheet>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public IPivotCache Add(IRange range) { return new PivotCache(range); }
        public void Close() { }

        public void SaveAs(string fileName)
        {
            using (var writer = new StreamWriter(fileName))
            {
                foreach (var sheet in m_sheets)
                {
                    writer.WriteLine("[" + sheet.Name + "]");
                    for (int r = 1; r <= sheet.LastRow; r++)
                        writer.WriteLine(string.Join("\t", Enumerable.Range(1, sheet.LastColumn).Select(c => sheet.Cell(r, c).Text)));
                }
            }
        }

        // Saved as delimited text (as a .csv), the first sheet's cells only.
        public void SaveAs(string fileName, string separator)
        {
            Worksheet sheet = m_sheets[0];
            File.WriteAllLines(fileName, Enumerable.Range(1, sheet.LastRow)
                .Select(r => string.Join(separator, Enumerable.Range(1, sheet.LastColumn).Select(c => sheet.Cell(r, c).Text))));
        }
    }

    internal sealed class Worksheet : IWorksheet, IListObjects, IPivotTables
    {
        private readonly Dictionary<long, Cell> m_cells = new Dictionary<long, Cell>();
        private readonly List<IListObject> m_tables = new List<IListObject>();
        private readonly List<IPivotTable> m_pivots = new List<IPivotTable>();

        public Worksheet(string name) { Name = name; }

        public string Name { get; set; }
        public bool IsGridLinesVisible { get; set; }
        public int LastRow { get { return m_cells.Count == 0 ? 0 : m_cells.Values.Where(c => c.Text != null).Select(c => c.Row).DefaultIfEmpty(0).Max(); } }
        public int LastColumn { get { return m_cells.Count == 0 ? 0 : m_cells.Values.Where(c => c.Text != null).Select(c => c.Column).DefaultIfEmpty(0).Max(); } }

        public Cell Cell(int row, int column)
        {
            Cell cell;
            long key = ((long)row << 20) | (uint)column;
            if (!m_cells.TryGetValue(key, out cell))
                m_cells[key] = cell = new Cell(this, row, column);
            return cell;
        }

        public IRange Range { get { return UsedRange; } }
        public IRange UsedRange { get { return new Area(this, 1, 1, Math.Max(1, LastRow), Math.Max(1, LastColumn)); } }
        public IRange[] Rows { get { return Enumerable.Range(1, LastRow).Select(r => (IRange)new Area(this, r, 1, r, Math.Max(1, LastColumn))).ToArray(); } }
        public IRange[] Columns { get { return Enumerable.Range(1, LastColumn).Select(c => (IRange)new Area(this, 1, c, Math.Max(1, LastRow), c)).ToArray(); } }
        public IRange this[int row, int column] { get { return Cell(row, column); } }

        public IRange this[string address]
        {
            get
            {
                var parts = address.Split(':');
                int r1, c1, r2, c2;
                Parse(parts[0], out r1, out c1);
                if (parts.Length > 1) Parse(parts[1], out r2, out c2); else { r2 = r1; c2 = c1; }
                return new Area(this, r1, c1, r2, c2);
            }
        }

        internal static string Address(int row, int column)
        {
            string letters = string.Empty;
            for (int c = column; c > 0; c = (c - 1) / 26)
                letters = (char)('A' + (c - 1) % 26) + letters;
            return letters + row;
        }

        private static void Parse(string address, out int row, out int column)
        {
            column = 0;
            int i = 0;
            for (; i < address.Length && char.IsLetter(address[i]); i++)
                column = column * 26 + (char.ToUpperInvariant(address[i]) - 'A' + 1);
            row = int.Parse(address.Substring(i));
        }

        public IListObjects ListObjects { get { return this; } }
        public IPivotTables PivotTables { get { return this; } }

        public IListObject Create(string name, IRange range)
        {
            var table = new ListObject(name, range);
            m_tables.Add(table);
            return table;
        }

        /// <summary>
        /// The location is ignored in this stub, unlike XlsIO, which places the pivot table there.
        /// </summary>
        public IPivotTable Add(string name, IRange location, IPivotCache cache)
        {
            var pivot = new PivotTable(name, cache);
            m_pivots.Add(pivot);
            return pivot;
        }

        public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool preserveTypes)
        {
            int row = firstRow;
            if (isFieldNameShown)
            {
                for (int c = 0; c < dataTable.Columns.Count; c++)
                    Cell(row, firstColumn + c).Value2 = dataTable.Columns[c].ColumnName;
                row++;
            }
            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (int c = 0; c < dataTable.Columns.Count; c++)
                    Cell(row, firstColumn + c).Value2 = dataRow[c] is DBNull ? null : dataRow[c];
                row++;
            }
            return dataTable.Rows.Count;
        }

        /// <summary>
        /// Only values move left in this stub and the styles of the shifted cells are lost, unlike
        /// XlsIO, which shifts cells with their formats.
        /// </summary>
        public void DeleteColumn(int index)
        {
            var moved = m_cells.Values.Where(c => c.Column >= index).OrderBy(c => c.Column).ToList();
            foreach (var cell in moved)
                m_cells.Remove(((long)cell.Row << 20) | (uint)cell.Column);
            foreach (var cell in moved.Where(c => c.Column > index))
                Cell(cell.Row, cell.Column - 1).Value2 = cell.Value2;
        }
    }

    internal abstract class RangeBase : IRange
    {
        public abstract int Row { get; }
        public abstract int Column { get; }
        public abstract int LastRow { get; }
        public abstract int LastColumn { get; }
        internal abstract Worksheet Sheet { get; }
        public string AddressLocal { get { return Worksheet.Address(Row, Column) + ":" + Worksheet.Address(LastRow, LastColumn); } }
        public IRange[] Rows { get { return Enumerable.Range(Row, LastRow - Row + 1).Select(r => (IRange)new Area(Sheet, r, Column, r, LastColumn)).ToArray(); } }
        public IRange[] Cells
        {
            get
            {
                return (from r in Enumerable.Range(Row, LastRow - Row + 1)
                        from c in Enumerable.Range(Column, LastColumn - Column + 1)
                        select (IRange)Sheet.Cell(r, c)).ToArray();
            }
        }
        public virtual string Text { get { return Sheet.Cell(Row, Column).Text; } set { foreach (var cell in Cells) cell.Text = value; } }
        /// <summary>
        /// DisplayText ignores NumberFormat in this stub, unlike XlsIO, which formats the value the
        /// way Excel shows it.
        /// </summary>
        public string DisplayText { get { return Text; } }
        public virtual object Value2 { get { return Sheet.Cell(Row, Column).Value2; } set { foreach (var cell in Cells) cell.Value2 = value; } }
        /// <summary>
        /// Reading CellStyle gives only the first cell's style, so setting Font.Bold or
        /// NumberFormat through a multi-cell range changes that one cell, unlike XlsIO, which
        /// applies it to the whole range.
        /// </summary>
        public virtual IStyle CellStyle { get { return Sheet.Cell(Row, Column).CellStyle; } set { foreach (var cell in Cells) cell.CellStyle = value; } }
        /// <summary>
        /// Width and ignore-error options stay on this range object only, so setting them on a
        /// range freshly taken from the sheet changes nothing, unlike XlsIO.
        /// </summary>
        public double ColumnWidth { get; set; }
        public ExcelIgnoreError IgnoreErrorOptions { get; set; }
        public IEnumerator<IRange> GetEnumerator() { return ((IEnumerable<IRange>)Cells).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal sealed class Area : RangeBase
    {
        private readonly Worksheet m_sheet;
        private readonly int m_row, m_column, m_last_row, m_last_column;

        public Area(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            m_sheet = sheet; m_row = row; m_column = column; m_last_row = lastRow; m_last_column = lastColumn;
        }

        internal override Worksheet Sheet { get { return m_sheet; } }
        public override int Row { get { return m_row; } }
        public override int Column { get { return m_column; } }
        public override int LastRow { get { return m_last_row; } }
        public override int LastColumn { get { return m_last_column; } }
    }

    internal sealed class Cell : RangeBase
    {
        private readonly Worksheet m_sheet;
        private readonly int m_row, m_column;
        private object m_value;
        private IStyle m_style = new Style();

        public Cell(Worksheet sheet, int row, int column) { m_sheet = sheet; m_row = row; m_column = column; }

        internal override Worksheet Sheet { get { return m_sheet; } }
        public override int Row { get { return m_row; } }
        public override int Column { get { return m_column; } }
        public override int LastRow { get { return m_row; } }
        public override int LastColumn { get { return m_column; } }
        public override string Text
        {
            get { return m_value == null ? null : Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture); }
            set { m_value = value; }
        }
        public override object Value2 { get { return m_value; } set { m_value = value; } }
        public override IStyle CellStyle { get { return m_style; } set { m_style = value; } }
    }

    internal sealed class Style : IStyle, IFont
    {
        public IFont Font { get { return this; } }
        public string NumberFormat { get; set; }
        public bool Bold { get; set; }
    }

    internal sealed class ListObject : IListObject
    {
        public ListObject(string name, IRange location) { Name = name; Location = location; }
        public string Name { get; private set; }
        public IRange Location { get; private set; }
        public TableBuiltInStyles BuiltInTableStyle { get; set; }
    }

    internal sealed class PivotCache : IPivotCache
    {
        public PivotCache(IRange source) { SourceRange = source; }
        public IRange SourceRange { get; private set; }
    }

    internal sealed class PivotTable : IPivotTable, IPivotFields, IPivotDataFields
    {
        private readonly List<IPivotField> m_fields;
        private readonly List<IPivotDataField> m_data = new List<IPivotDataField>();

        public PivotTable(string name, IPivotCache cache)
        {
            Name = name;
            // A field per column of the source's first (header) row.
            m_fields = cache.SourceRange.Rows[0].Cells.Select(c => (IPivotField)new PivotField(c.Text)).ToList();
        }

        public string Name { get; private set; }
        public IPivotFields Fields { get { return this; } }
        public IPivotDataFields DataFields { get { return this; } }
        public PivotBuiltInStyles BuiltInStyle { get; set; }
        public bool ShowColumnGrand { get; set; }
        public IPivotField this[int index] { get { return m_fields[index]; } }
        int IPivotFields.Count { get { return m_fields.Count; } }
        int IPivotDataFields.Count { get { return m_data.Count; } }
        IEnumerator<IPivotField> IEnumerable<IPivotField>.GetEnumerator() { return m_fields.GetEnumerator(); }
        IEnumerator<IPivotDataField> IEnumerable<IPivotDataField>.GetEnumerator() { return m_data.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_fields.GetEnumerator(); }

        public IPivotDataField Add(IPivotField field, string name, PivotSubtotalTypes subtotal)
        {
            var data = new PivotDataField { Name = name, Field = field, Subtotal = subtotal };
            m_data.Add(data);
            return data;
        }
    }

    internal sealed class PivotField : IPivotField
    {
        public PivotField(string name) { Name = name ?? string.Empty; }
        public string Name { get; private set; }
        public PivotAxisTypes Axis { get; set; }
        public PivotSubtotalTypes Subtotals { get; set; }
    }

    internal sealed class PivotDataField : IPivotDataField
    {
        public string Name { get; set; }
        public IPivotField Field { get; set; }
        public PivotSubtotalTypes Subtotal { get; set; }
    }
}
