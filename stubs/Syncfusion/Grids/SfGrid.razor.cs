// Stand-in for Syncfusion.Blazor.Grids.SfGrid: state, data loading, editing, selection, events and Excel export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids
{
    public partial class SfGrid<TValue> : IGrid, IGridParent, IDataManagerHost
    {
        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private IServiceProvider Services { get; set; }

        [Parameter] public string ID { get; set; }
        [Parameter] public bool AllowPaging { get; set; }
        [Parameter] public bool AllowFiltering { get; set; }
        [Parameter] public bool AllowSorting { get; set; }
        [Parameter] public bool AllowExcelExport { get; set; }
        [Parameter] public bool AllowResizing { get; set; }
        [Parameter] public bool AllowReordering { get; set; }
        [Parameter] public bool AllowSelection { get; set; } = true;
        [Parameter] public bool EnablePersistence { get; set; }
        [Parameter] public bool ShowColumnChooser { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public object FrozenColumns { get; set; }
        [Parameter] public object Toolbar { get; set; }
        [Parameter] public Query Query { get; set; }
        [Parameter] public IEnumerable<TValue> DataSource { get; set; }
        [Parameter] public EventCallback<ClickEventArgs> OnToolbarClick { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public SfDataManager DataManager { get; private set; }
        public List<TValue> SelectedRecords { get; private set; } = new List<TValue>();

        GridPageSettings pageSettings; GridFilterSettings filterSettings; GridEditSettings editSettings;
        GridSelectionSettings selectionSettings; GridTemplates templates; GridEvents<TValue> events;
        readonly List<GridSortColumn> initialSorts = new List<GridSortColumn>();
        GridPageSettings IGridParent.PageSettings { set => pageSettings = value; }
        GridFilterSettings IGridParent.FilterSettings { set => filterSettings = value; }
        GridEditSettings IGridParent.EditSettings { set => editSettings = value; }
        GridSelectionSettings IGridParent.SelectionSettings { set => selectionSettings = value; }
        GridTemplates IGridParent.Templates { set => templates = value; }
        object IGridParent.Events { set => events = value as GridEvents<TValue>; }
        void IGridParent.AddColumn(GridColumn column) => Columns.Add(column);
        void IGridParent.RemoveColumn(GridColumn column) => Columns.Remove(column);
        void IGridParent.AddSortColumn(GridSortColumn column) => initialSorts.Add(column);
        public void SetDataManager(SfDataManager manager)
        {
            DataManager = manager;
            if (loaded) _ = InvokeAsync(async () => { await LoadAsync(); StateHasChanged(); });
        }

        List<TValue> rows = new List<TValue>();
        List<List<string>> rowClasses = new List<List<string>>();
        readonly HashSet<int> expanded = new HashSet<int>();
        int total, page = 1, loadVersion;
        bool loaded, showChooser;
        string querySignature, error;
        IEnumerable<TValue> lastSource;
        int? lastCount;
        List<Sort> sorts;
        readonly Dictionary<string, WhereFilter> columnFilters = new Dictionary<string, WhereFilter>();
        TValue editRow, editOriginal, pendingDelete;
        bool editing, adding, confirmDelete;
        EditContext editContext;
        readonly Dictionary<string, string> validationErrors = new Dictionary<string, string>();

        int PageSize => pageSettings?.PageSize > 0 ? pageSettings.PageSize : 12;
        int PageCount => Math.Max(1, (total + PageSize - 1) / PageSize);
        bool IsMultiple => selectionSettings?.Type == SelectionType.Multiple || Columns.Any(c => c.Type == ColumnType.CheckBox);
        GridColumn KeyColumn => Columns.FirstOrDefault(c => c.IsPrimaryKey);
        IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible);
        IEnumerable<int> PageSizeOptions => PageSizes(pageSettings?.PageSizes);
        static IEnumerable<int> PageSizes(object o) => o is IEnumerable<int> sizes ? sizes : o is true ? new[] { 5, 10, 12, 20 } : Enumerable.Empty<int>();

        string EmptyText
        {
            get
            {
                var text = (Services.GetService(typeof(ISyncfusionStringLocalizer)) as ISyncfusionStringLocalizer)?.GetText("Grid_EmptyRecord");
                return string.IsNullOrEmpty(text) ? "No records to display" : text;
            }
        }

        IEnumerable<(string Id, string Text, bool Disabled, object Item)> ToolbarItems =>
            (Toolbar as IEnumerable ?? Enumerable.Empty<object>()).Cast<object>().Select(i => i is ItemModel m
                ? (m.Id, m.Text ?? m.Id, m.Disabled, (object)m)
                : (ID + "_" + i.ToString().ToLowerInvariant(), i.ToString(), false, i));

        protected override async Task OnParametersSetAsync()
        {
            if (!loaded) return;
            if (Query?.Signature() != querySignature || DataSource != lastSource || DataSource?.Count() != lastCount) await LoadAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!firstRender) return;
            sorts = initialSorts.Select(s => new Sort { Name = s.Field, Direction = s.Direction.ToString() }).ToList();
            loaded = true;
            await LoadAsync();
            StateHasChanged();
        }

        Query BuildQuery(bool paged)
        {
            var q = (Query ?? new Query()).Clone();
            q.Queries.Where.AddRange(columnFilters.Values);
            if (sorts?.Count > 0)
            {
                q.Queries.Sorted.RemoveAll(s => sorts.Any(g => g.Name == s.Name));
                q.Queries.Sorted.InsertRange(0, sorts);
            }
            if (paged && AllowPaging) q.Skip((page - 1) * PageSize).Take(PageSize);
            return q.RequiresCount();
        }

        Task<DataResult<TValue>> ReadAsync(Query q) =>
            DataSource != null || DataManager == null ? Task.FromResult(QueryEngine.Apply(DataSource, q)) : DataManager.ReadAsync<TValue>(q);

        async Task LoadAsync()
        {
            int version = ++loadVersion;
            querySignature = Query?.Signature();
            lastSource = DataSource;
            lastCount = DataSource?.Count();
            try
            {
                var result = await ReadAsync(BuildQuery(true));
                if (version != loadVersion) return;
                rows = result.Result ?? new List<TValue>();
                total = result.Count;
                error = null;
            }
            catch (Exception ex)
            {
                if (version != loadVersion) return;
                rows = new List<TValue>(); total = 0; error = ex.Message;
                await Raise(e => e.OnActionFailure, new FailureEventArgs { Error = ex });
            }
            if (AllowPaging && page > PageCount) { page = PageCount; await LoadAsync(); return; }
            var key = KeyColumn?.Field;
            if (selectionSettings?.PersistSelection == true && key != null)
                for (int i = 0; i < SelectedRecords.Count; i++)
                {
                    int at = rows.FindIndex(r => Equals(QueryEngine.GetValue(r, key), QueryEngine.GetValue(SelectedRecords[i], key)));
                    if (at >= 0) SelectedRecords[i] = rows[at];
                }
            else SelectedRecords = new List<TValue>();
            expanded.Clear();
            rowClasses = new List<List<string>>();
            foreach (var row in rows)
            {
                var args = new RowDataBoundEventArgs<TValue> { Data = row, Row = new CellDOM() };
                await Raise(e => e.RowDataBound, args);
                rowClasses.Add(args.Row.Classes);
            }
            StateHasChanged();
            await Raise(e => e.DataBound, (object)null);
        }

        async Task Raise<TArg>(Func<GridEvents<TValue>, EventCallback<TArg>> pick, TArg arg)
        {
            if (events != null) await pick(events).InvokeAsync(arg);
        }

        async Task<bool> Begin(ActionEventArgs<TValue> args)
        {
            await Raise(e => e.OnActionBegin, args);
            return !args.Cancel;
        }

        public async Task Refresh()
        {
            if (loaded) await LoadAsync();
        }

        public Task<List<TValue>> GetSelectedRecords() => Task.FromResult(SelectedRecords.ToList());
        public Task<List<TValue>> GetCurrentViewRecords() => Task.FromResult(rows.ToList());

        public async Task SelectRows(double[] indexes)
        {
            foreach (var i in indexes.Select(d => (int)d).Where(i => i >= 0 && i < rows.Count))
            {
                if (SelectedRecords.Contains(rows[i])) continue;
                SelectedRecords.Add(rows[i]);
                await Raise(e => e.RowSelected, new RowSelectEventArgs<TValue> { Data = rows[i] });
            }
            StateHasChanged();
        }

        public Task ClearSelection()
        {
            SelectedRecords = new List<TValue>();
            StateHasChanged();
            return Task.CompletedTask;
        }

        async Task ToggleRow(TValue row, bool multiple)
        {
            if (!AllowSelection) return;
            if (SelectedRecords.Contains(row))
            {
                var args = new RowDeselectEventArgs<TValue> { Data = row };
                await Raise(e => e.RowDeselecting, args);
                SelectedRecords.Remove(row);
                await Raise(e => e.RowDeselected, args);
                return;
            }
            if (!multiple)
                foreach (var old in SelectedRecords.ToList())
                {
                    var args = new RowDeselectEventArgs<TValue> { Data = old };
                    await Raise(e => e.RowDeselecting, args);
                    SelectedRecords.Remove(old);
                    await Raise(e => e.RowDeselected, args);
                }
            SelectedRecords.Add(row);
            await Raise(e => e.RowSelected, new RowSelectEventArgs<TValue> { Data = row });
        }

        async Task ToggleAll()
        {
            if (rows.Count > 0 && rows.All(SelectedRecords.Contains))
            {
                var args = new RowDeselectEventArgs<TValue> { IsHeaderCheckboxClicked = true };
                await Raise(e => e.RowDeselecting, args);
                SelectedRecords = new List<TValue>();
                await Raise(e => e.RowDeselected, args);
            }
            else
            {
                SelectedRecords = SelectedRecords.Union(rows).ToList();
                await Raise(e => e.RowSelected, new RowSelectEventArgs<TValue> { Data = rows.FirstOrDefault(), IsHeaderCheckboxClicked = true });
            }
        }

        async Task SortBy(GridColumn column)
        {
            if (!AllowSorting || string.IsNullOrEmpty(column.Field)) return;
            var current = sorts?.FirstOrDefault(s => s.Name == column.Field)?.Direction;
            // A click only flips between ascending and descending, starting at ascending, and
            // replaces any other sort. In Syncfusion, where unsorting is allowed by default, a
            // third click clears the column's sort.
            var dir = current == "Ascending" ? SortDirection.Descending : SortDirection.Ascending;
            var args = new ActionEventArgs<TValue> { RequestType = Action.Sorting, ColumnName = column.Field, Direction = dir };
            if (!await Begin(args)) return;
            sorts = new List<Sort> { new Sort { Name = column.Field, Direction = dir.ToString() } };
            await LoadAsync();
            await Raise(e => e.OnActionComplete, args);
        }

        async Task GoToPage(int p)
        {
            page = Math.Clamp(p, 1, PageCount);
            await LoadAsync();
        }

        async Task SetPageSize(string value)
        {
            if (pageSettings != null && int.TryParse(value, out var size)) pageSettings.PageSize = size;
            page = 1;
            await LoadAsync();
        }

        async Task FilterInput(GridColumn column, string text)
        {
            if (string.IsNullOrEmpty(text)) { columnFilters.Remove(column.Field); page = 1; await LoadAsync(); return; }
            var type = Nullable.GetUnderlyingType(PropertyType(column.Field) ?? typeof(string)) ?? PropertyType(column.Field) ?? typeof(string);
            object value = text;
            // Text columns are matched with contains in this stub, while Syncfusion's filter bar
            // uses startswith for strings by default. Any other type is parsed in the current
            // culture and matched with equal, and text that does not parse leaves the filters
            // unchanged.
            string op = "contains";
            if (type != typeof(string))
            {
                op = "equal";
                try { value = type == typeof(Guid) ? Guid.Parse(text) : Convert.ChangeType(text, type, CultureInfo.CurrentCulture); }
                catch { return; }
            }
            await FilterByColumn(column.Field, op, value);
        }

        public async Task FilterByColumn(string fieldName, string filterOperator, object filterValue)
        {
            columnFilters[fieldName] = new WhereFilter { Field = fieldName, Operator = filterOperator, value = filterValue, IgnoreCase = filterValue is string };
            page = 1;
            // Cancel on these arguments is never read, so a handler cannot stop the filter here,
            // unlike Syncfusion, where cancelling the begin event stops the action.
            await Raise(e => e.OnActionBegin, new ActionEventArgs<TValue> { RequestType = Action.Filtering, ColumnName = fieldName });
            if (loaded) await LoadAsync();
            await Raise(e => e.OnActionComplete, new ActionEventArgs<TValue> { RequestType = Action.Filtering, ColumnName = fieldName });
        }

        public Task ClearFiltering() => ClearFiltering(columnFilters.Keys.ToList());

        public async Task ClearFiltering(List<string> fields)
        {
            foreach (var f in fields) columnFilters.Remove(f);
            page = 1;
            if (loaded) await LoadAsync();
        }

        /// <summary>
        /// showBy is ignored in this stub, and a name shows every column whose Field or HeaderText
        /// equals it. In Syncfusion, showBy says which of the two the name refers to.
        /// </summary>
        public Task ShowColumns(string columnName, string showBy) => ShowColumns(new[] { columnName });

        public Task ShowColumns(string[] columnNames)
        {
            foreach (var c in Columns.Where(c => columnNames.Contains(c.Field) || columnNames.Contains(c.HeaderText))) c.Visible = true;
            StateHasChanged();
            return Task.CompletedTask;
        }

        async Task ToggleColumn(GridColumn column)
        {
            column.Visible = !column.Visible;
            await Raise(e => e.OnActionComplete, new ActionEventArgs<TValue> { RequestType = Action.ColumnChooser });
        }

        async Task ToolbarClick((string Id, string Text, bool Disabled, object Item) item)
        {
            var args = new ClickEventArgs { Item = item.Item as ItemModel ?? new ItemModel { Id = item.Id, Text = item.Text } };
            await OnToolbarClick.InvokeAsync(args);
            await Raise(e => e.OnToolbarClick, args);
            if (args.Cancel || item.Item is ItemModel) return;
            var selected = SelectedRecords.FirstOrDefault();
            switch (item.Text.ToLowerInvariant())
            {
                case "add": await AddRecord(); break;
                case "edit": if (SelectedRecords.Count > 0) await StartEdit(selected); break;
                case "delete": if (SelectedRecords.Count > 0) AskDelete(selected); break;
                case "update": await EndEdit(); break;
                case "cancel": await CloseEdit(); break;
                case "columnchooser":
                    if (!showChooser) await Raise(e => e.BeforeOpenColumnChooser, new ColumnChooserEventArgs());
                    showChooser = !showChooser;
                    break;
            }
        }

        async Task CommandClick(GridCommandColumn command, TValue row)
        {
            await Raise(e => e.CommandClicked, new CommandClickEventArgs<TValue>());
            switch (command.Type)
            {
                case CommandButtonType.Edit: await StartEdit(row); break;
                case CommandButtonType.Delete: AskDelete(row); break;
                case CommandButtonType.Save: await EndEdit(); break;
                case CommandButtonType.Cancel: await CloseEdit(); break;
            }
        }

        async Task AddRecord()
        {
            var row = typeof(TValue).IsValueType || typeof(TValue).GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance<TValue>() : default;
            foreach (var c in Columns.Where(c => c.DefaultValue != null && !string.IsNullOrEmpty(c.Field))) SetValue(ref row, c.Field, c.DefaultValue);
            var args = new ActionEventArgs<TValue> { RequestType = Action.Add, Data = row };
            if (!await Begin(args)) return;
            OpenEditor(row, default, true);
            await Raise(e => e.OnActionComplete, args);
        }

        async Task StartEdit(TValue row)
        {
            var copy = row is null || typeof(TValue).IsValueType ? row
                : (TValue)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(row, null);
            var args = new ActionEventArgs<TValue> { RequestType = Action.BeginEdit, Data = copy };
            if (!await Begin(args)) return;
            OpenEditor(copy, row, false);
            await Raise(e => e.OnActionComplete, args);
        }

        void OpenEditor(TValue row, TValue original, bool isAdd)
        {
            editRow = row; editOriginal = original; adding = isAdd; editing = true;
            editContext = row is null ? null : new EditContext(row);
            validationErrors.Clear();
            StateHasChanged();
        }

        public Task CloseEdit()
        {
            editing = false; editRow = default; editContext = null;
            StateHasChanged();
            return Task.CompletedTask;
        }

        async Task EndEdit()
        {
            if (!editing) return;
            validationErrors.Clear();
            foreach (var c in Columns.Where(c => c.ValidationRules?.Required == true && !string.IsNullOrEmpty(c.Field) && c.Visible))
            {
                var v = QueryEngine.GetValue(editRow, c.Field);
                if (v == null || v is string s && s.Trim().Length == 0) validationErrors[c.Field] = (c.HeaderText ?? c.Field) + " is required.";
            }
            if (validationErrors.Count > 0) return;
            var action = adding ? "Add" : "Edit";
            var args = new ActionEventArgs<TValue> { RequestType = Action.Save, Action = action, Data = editRow };
            if (!await Begin(args)) return;
            try
            {
                if (DataSource is IList<TValue> list)
                {
                    if (adding) list.Add(editRow);
                    else { var i = list.IndexOf(editOriginal); if (i >= 0) list[i] = editRow; }
                }
                else if (DataManager != null)
                {
                    if (adding) args.Data = await DataManager.InsertAsync(editRow);
                    else await DataManager.UpdateAsync(KeyColumn?.Field, QueryEngine.GetValue(editRow, KeyColumn?.Field), editRow);
                }
            }
            catch (Exception ex)
            {
                await Raise(e => e.OnActionFailure, new FailureEventArgs { Error = ex });
                return;
            }
            await CloseEdit();
            await LoadAsync();
            await Raise(e => e.OnActionComplete, args);
        }

        void AskDelete(TValue row)
        {
            if (editSettings?.ShowDeleteConfirmDialog == true) { pendingDelete = row; confirmDelete = true; }
            else _ = DeleteRow(row);
        }

        public Task DeleteRecord() => SelectedRecords.Count > 0 ? DeleteRow(SelectedRecords[0]) : Task.CompletedTask;

        async Task DeleteRow(TValue row)
        {
            confirmDelete = false;
            var args = new ActionEventArgs<TValue> { RequestType = Action.Delete, Action = "Delete", Data = row };
            if (!await Begin(args)) return;
            try
            {
                if (DataSource is IList<TValue> list) list.Remove(row);
                else if (DataManager != null) await DataManager.RemoveAsync(KeyColumn?.Field, QueryEngine.GetValue(row, KeyColumn?.Field));
            }
            catch (Exception ex)
            {
                await Raise(e => e.OnActionFailure, new FailureEventArgs { Error = ex });
                return;
            }
            SelectedRecords.Remove(row);
            await LoadAsync();
            await Raise(e => e.OnActionComplete, args);
        }

        public async Task ExcelExport()
        {
            var all = (await ReadAsync(BuildQuery(false))).Result;
            var columns = VisibleColumns.Where(c => !string.IsNullOrEmpty(c.Field)).ToList();
            using var workbook = new XLWorkbook();
            var sheet = workbook.AddWorksheet("Sheet1");
            for (int c = 0; c < columns.Count; c++) sheet.Cell(1, c + 1).Value = columns[c].HeaderText ?? columns[c].Field;
            for (int r = 0; r < all.Count; r++)
                for (int c = 0; c < columns.Count; c++)
                {
                    var v = QueryEngine.GetValue(all[r], columns[c].Field);
                    // Values go in as plain cells, with no number or date format taken from a
                    // column's Format. Booleans and DateTimes keep their type, Guids, strings and
                    // enums become text, other IConvertible values become doubles, and null leaves
                    // a blank cell.
                    sheet.Cell(r + 2, c + 1).Value = v switch
                    {
                        null => Blank.Value,
                        bool b => b,
                        DateTime d => d,
                        Guid or string or Enum => v.ToString(),
                        IConvertible n => n.ToDouble(CultureInfo.InvariantCulture),
                        _ => v.ToString()
                    };
                }
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            // This stub builds the workbook with ClosedXML and hands it to a JavaScript function
            // named saveAsFile as base64. That function has to be defined by the host page,
            // whereas Syncfusion's export runs through its own scripts.
            await JS.InvokeVoidAsync("saveAsFile", "Export.xlsx", Convert.ToBase64String(stream.ToArray()));
        }

        Type PropertyType(string field)
        {
            var type = typeof(TValue);
            foreach (var name in (field ?? "").Split('.'))
                type = type?.GetProperty(name)?.PropertyType;
            return type;
        }

        static void SetValue(ref TValue row, string field, object value)
        {
            object target = row;
            var names = field.Split('.');
            for (int i = 0; i < names.Length - 1 && target != null; i++) target = target.GetType().GetProperty(names[i])?.GetValue(target);
            var prop = target?.GetType().GetProperty(names[^1]);
            if (prop == null || !prop.CanWrite) return;
            var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            if (value is string s && type != typeof(string))
            {
                if (s.Length == 0) value = null;
                else try { value = type == typeof(Guid) ? Guid.Parse(s) : type.IsEnum ? Enum.Parse(type, s) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture); }
                    catch { return; }
            }
            else if (value != null && !type.IsInstanceOfType(value))
                try { value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture); } catch { return; }
            prop.SetValue(target, value);
        }

        void SetEditValue(string field, object value)
        {
            SetValue(ref editRow, field, value);
            validationErrors.Remove(field);
        }

        static string FormatValue(object value, GridColumn column)
        {
            if (value == null) return "";
            if (!string.IsNullOrEmpty(column.Format) && value is IFormattable f) return f.ToString(column.Format, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        static string InputType(Type t) => t == null ? "text"
            : t == typeof(DateTime) || t == typeof(DateTimeOffset) ? "date"
            : t.IsPrimitive || t == typeof(decimal) ? "number" : "text";

        static string InputValue(object v) => v switch
        {
            DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            DateTimeOffset d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => v?.ToString()
        };

        static string Align(GridColumn c) => c.TextAlign == TextAlign.Right ? "text-align:right" : c.TextAlign == TextAlign.Center ? "text-align:center" : null;
    }
}
