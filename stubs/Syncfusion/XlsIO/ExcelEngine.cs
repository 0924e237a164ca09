// Stand-in for Syncfusion.XlsIO: the engine, workbook, worksheet and range members the program calls, handing on to ClosedXML.
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel2013 }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks { IWorkbook Create(int worksheets); }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void SaveAs(Stream stream);
    }

    public interface IWorksheets { IWorksheet this[int index] { get; } }

    public interface IWorksheet { IRange Range { get; } }

    public interface IRange
    {
        IRange this[string address] { get; }
        string Value { get; set; }
    }

    public class ExcelEngine
    {
        public IApplication Excel { get; } = new Application();

        private class Application : IApplication, IWorkbooks
        {
            /// <summary>
            /// Stored but never read: SaveAs always writes ClosedXML's xlsx, while XlsIO saves in
            /// the version this names.
            /// </summary>
            public ExcelVersion DefaultVersion { get; set; }
            public IWorkbooks Workbooks => this;

            public IWorkbook Create(int worksheets)
            {
                var book = new XLWorkbook();
                for (var i = 1; i <= worksheets; i++) book.AddWorksheet("Sheet" + i);
                return new Workbook(book);
            }
        }

        private class Workbook : IWorkbook, IWorksheets
        {
            private readonly XLWorkbook book;
            public Workbook(XLWorkbook book) => this.book = book;
            public IWorksheets Worksheets => this;
            public IWorksheet this[int index] => new Worksheet(book.Worksheet(index + 1));
            public void SaveAs(Stream stream) => book.SaveAs(stream);
        }

        private class Worksheet : IWorksheet
        {
            private readonly IXLWorksheet sheet;
            public Worksheet(IXLWorksheet sheet) => this.sheet = sheet;
            public IRange Range => new Range(sheet, null);
        }

        private class Range : IRange
        {
            private readonly IXLWorksheet sheet;
            private readonly string address;
            public Range(IXLWorksheet sheet, string address) { this.sheet = sheet; this.address = address; }
            public IRange this[string address] => new Range(sheet, address);

            public string Value
            {
                get => address == null ? sheet.FirstCellUsed()?.GetString() : sheet.Range(address).FirstCell().GetString();
                set { var range = address == null ? sheet.RangeUsed() : sheet.Range(address); if (range != null) range.Value = value ?? string.Empty; }
            }
        }
    }
}
