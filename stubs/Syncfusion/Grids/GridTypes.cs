// Stand-in for Syncfusion.Blazor.Grids enums, option classes and event arguments used by the program.
using System;
using System.Collections.Generic;
using Syncfusion.Blazor;

namespace Syncfusion.Blazor.Grids
{
    public enum FilterType { Menu, Excel, FilterBar }
    public enum FilterBarMode { Immediate }
    public enum EditMode { Normal, Dialog }
    public enum TextAlign { Left, Right, Center }
    public enum ColumnType { String, Number, Boolean, DateTime, Date, CheckBox }
    public enum EditType { BooleanEdit, NumericEdit, DropDownEdit }
    public enum Action { Add, BeginEdit, Save, Delete, Sorting, Filtering, ColumnChooser }
    public enum SortDirection { Ascending, Descending }
    public enum SelectionType { Single, Multiple }
    public enum CommandButtonType { Edit, Delete, Save, Cancel }

    public interface IGrid { }

    public class ValidationRules { public bool Required { get; set; } }
    public class FilterSettings { public Operator Operator { get; set; } }
    public class CommandButtonOptions
    {
        public string IconCss { get; set; }
        public string CssClass { get; set; }
    }

    public class ActionEventArgs<T>
    {
        public Action RequestType { get; set; }
        public string Action { get; set; }
        public bool Cancel { get; set; }
        public T Data { get; set; }
        public string ColumnName { get; set; }
        public SortDirection Direction { get; set; }
    }

    public class FailureEventArgs { public Exception Error { get; set; } }

    public class RowSelectEventArgs<T>
    {
        public T Data { get; set; }
        public bool IsHeaderCheckboxClicked { get; set; }
    }

    public class RowDeselectEventArgs<T>
    {
        public T Data { get; set; }
        public bool IsHeaderCheckboxClicked { get; set; }
    }

    public class CellDOM
    {
        internal List<string> Classes { get; } = new List<string>();
        public void AddClass(string[] classNames) => Classes.AddRange(classNames);
    }

    public class RowDataBoundEventArgs<T>
    {
        public T Data { get; set; }
        public CellDOM Row { get; set; }
    }

    /// <summary>
    /// Empty in this stub, so CommandClicked handlers get no row or command, unlike Syncfusion,
    /// whose command click arguments carry the clicked row's data and the command column.
    /// </summary>
    public class CommandClickEventArgs<T> { }
    public class ColumnChooserEventArgs { }
}
