// Stand-in: replaces DevExpress.XtraGrid (GridControl, GridView, GridColumn, hit info) with a
// DataGridView-based grid holding only the members the program uses. Row handle = index in DataSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        internal readonly GridTable Table;
        BaseView mainView;
        object dataSource;

        public GridControl()
        {
            Table = new GridTable(this) { Dock = DockStyle.Fill };
            Table.DoubleClick += (s, e) => OnDoubleClick(e);
            Controls.Add(Table);
            Size = new Size(400, 200);
        }

        internal GridView View => mainView as GridView;
        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value == null) return; value.GridControl = this; if (dataSource != null) View?.Bind(); }
        }
        public DXCollection<BaseView> ViewCollection { get; } = new DXCollection<BaseView>();
        public object MenuManager { get; set; }
        /// <summary>Setting it shows the new rows and clears the selection.</summary>
        public object DataSource { get => dataSource; set { dataSource = value; View?.Bind(); } }
        public void BeginInit() { }
        public void EndInit() => View?.Build();
    }

    /// <summary>The DataGridView drawn inside a GridControl; mouse and keys go to the GridView first.</summary>
    class GridTable : DataGridView
    {
        readonly GridControl grid;

        public GridTable(GridControl grid)
        {
            this.grid = grid;
            // The table stays read-only whatever OptionsBehavior.Editable says, while a DevExpress
            // GridView with Editable true, its default, lets cells be edited in place.
            ReadOnly = true;
            AllowUserToAddRows = AllowUserToDeleteRows = AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            ScrollBars = ScrollBars.Vertical;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var view = grid.View;
            if (view != null)
            {
                var args = new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
                view.RaiseMouseDown(args);
                if (args.Handled) return;
                view.ClickAt(e);
            }
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space && grid.View != null && CurrentCell != null)
            {
                grid.View.Toggle(CurrentCell.RowIndex);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            grid.View?.TableFocus(CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        internal GridView View;
        string caption, fieldName = "";
        int visibleIndex = -1, width = 75, minWidth = 20, maxWidth;

        void Changed() => View?.ColumnsChanged();
        public string Name { get; set; }
        public string Caption { get => caption ?? fieldName; set { caption = value; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public bool Visible
        {
            get => visibleIndex >= 0;
            set
            {
                if (value == Visible) return;
                visibleIndex = value ? (View?.Columns.Max(c => c.visibleIndex) ?? -1) + 1 : -1;
                Changed();
            }
        }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        public int MinWidth { get => minWidth; set { minWidth = value; Changed(); } }
        public int MaxWidth { get => maxWidth; set { maxWidth = value; Changed(); } }
    }

    public class GridColumnCollection : DXCollection<GridColumn> { }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>
    /// This stub's arguments carry no data, whereas the DevExpress class gives PrevFocusedRowHandle
    /// and FocusedRowHandle.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs { }

    public class BaseView : Component, ISupportInitialize
    {
        protected int initCount;
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        internal virtual void Build() { }
        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Build(); } }
        public void BeginUpdate() => GridControl?.Table.SuspendLayout();
        public void EndUpdate() { GridControl?.Table.ResumeLayout(); GridControl?.Table.Invalidate(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { CheckBoxRowSelect }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        internal Action Changed;
        bool multiSelect;
        GridMultiSelectMode mode;
        public bool MultiSelect { get => multiSelect; set { multiSelect = value; Changed?.Invoke(); } }
        public GridMultiSelectMode MultiSelectMode { get => mode; set { mode = value; Changed?.Invoke(); } }
    }

    /// <summary>Rows of GridControl.DataSource in the visible columns (by FieldName, headed by Caption).
    /// With MultiSelect + CheckBoxRowSelect the first column holds one check box per row; checking it
    /// (or clicking a cell) changes the selection and raises SelectionChanged.</summary>
    public class GridView : BaseView
    {
        static readonly Color SelectedBack = Color.FromArgb(204, 228, 247), FocusedBack = Color.FromArgb(235, 240, 245);
        readonly HashSet<int> selected = new HashSet<int>();
        readonly List<GridColumn> shown = new List<GridColumn>();   // table column index -> column (null = check box)
        List<object> rows = new List<object>();
        int focused = GridControl.InvalidRowHandle;
        bool quiet;

        public GridView()
        {
            Columns.Added = c => c.View = this;
            Columns.Changed = ColumnsChanged;
            OptionsSelection.Changed = ColumnsChanged;
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        /// <summary>
        /// Only stored here; no group panel is drawn, while a DevExpress GridView shows one by
        /// default with this text.
        /// </summary>
        public string GroupPanelText { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public event Data.SelectionChangedEventHandler SelectionChanged;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        /// <summary>Raised before the grid's own handling, with a DXMouseEventArgs; Handled skips that handling.</summary>
        public event MouseEventHandler MouseDown;

        GridTable Table => GridControl?.Table;
        bool CheckBoxes => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;
        bool Valid(int handle) => handle >= 0 && handle < rows.Count;
        static object Value(object row, string field) => row == null ? null : TypeDescriptor.GetProperties(row)[field]?.GetValue(row);

        public int RowCount => rows.Count;
        public int SelectedRowsCount => selected.Count;
        public int[] GetSelectedRows() => selected.OrderBy(i => i).ToArray();
        public object GetRow(int rowHandle) => Valid(rowHandle) ? rows[rowHandle] : null;

        public void SelectRow(int rowHandle)
        {
            if (!OptionsSelection.MultiSelect) FocusedRowHandle = rowHandle;
            else if (Valid(rowHandle) && selected.Add(rowHandle)) OnSelection(CollectionChangeAction.Add, rowHandle);
        }

        public void UnselectRow(int rowHandle)
        {
            if (OptionsSelection.MultiSelect && selected.Remove(rowHandle)) OnSelection(CollectionChangeAction.Remove, rowHandle);
        }

        public void ClearSelection()
        {
            if (!OptionsSelection.MultiSelect || selected.Count == 0) return;
            selected.Clear();
            OnSelection(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
        }

        public void SelectAll()
        {
            if (!OptionsSelection.MultiSelect) return;
            for (int i = 0; i < rows.Count; i++) selected.Add(i);
            OnSelection(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle);
        }

        public int FocusedRowHandle { get => focused; set => Focus(value, true); }

        /// <summary>
        /// Only data cells are recognised in this stub; a header or empty area gives None, unlike
        /// DevExpress, whose hit info also reports column headers and other areas.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            if (Table == null) return info;
            var hit = Table.HitTest(pt.X, pt.Y);
            var column = hit.ColumnIndex >= 0 && hit.ColumnIndex < shown.Count ? shown[hit.ColumnIndex] : null;
            if (hit.Type == DataGridViewHitTestType.Cell && Valid(hit.RowIndex))
            {
                info.HitTest = GridHitTest.RowCell;
                info.RowHandle = hit.RowIndex;
                info.Column = column;
            }
            return info;
        }

        internal void RaiseMouseDown(DXMouseEventArgs e) => MouseDown?.Invoke(this, e);

        /// <summary>Default left click: check box or Ctrl toggles the row, a cell selects only its row,
        /// the check box header selects all / none.</summary>
        internal void ClickAt(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !OptionsSelection.MultiSelect) return;
            var hit = Table.HitTest(e.X, e.Y);
            bool checkColumn = CheckBoxes && hit.ColumnIndex == 0;
            if (hit.Type == DataGridViewHitTestType.Cell && Valid(hit.RowIndex))
            {
                if (checkColumn || (Control.ModifierKeys & Keys.Control) != 0) Toggle(hit.RowIndex);
                else if (selected.Count != 1 || !selected.Contains(hit.RowIndex))
                {
                    selected.Clear();
                    selected.Add(hit.RowIndex);
                    OnSelection(CollectionChangeAction.Refresh, hit.RowIndex);
                }
            }
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader && checkColumn)
            {
                if (selected.Count == rows.Count) ClearSelection(); else SelectAll();
            }
        }

        internal void Toggle(int rowHandle)
        {
            if (!Valid(rowHandle)) return;
            if (selected.Contains(rowHandle)) UnselectRow(rowHandle); else SelectRow(rowHandle);
        }

        internal void TableFocus(int row) { if (!quiet) Focus(row, false); }

        void Focus(int row, bool moveTable)
        {
            if (!Valid(row)) row = GridControl.InvalidRowHandle;
            if (row == focused) return;
            int prev = focused;
            focused = row;
            if (moveTable) PlaceCurrentCell();
            if (!OptionsSelection.MultiSelect)
            {
                selected.Clear();
                if (row >= 0) selected.Add(row);
            }
            PaintRow(prev);
            PaintRow(row);
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
        }

        void PlaceCurrentCell()
        {
            var t = Table;
            if (t == null || t.Columns.Count == 0) return;
            quiet = true;
            try { t.CurrentCell = Valid(focused) && focused < t.Rows.Count ? t.Rows[focused].Cells[0] : null; }
            catch (InvalidOperationException) { }
            finally { quiet = false; }
        }

        void OnSelection(CollectionChangeAction action, int rowHandle)
        {
            if (action == CollectionChangeAction.Refresh) for (int i = 0; i < rows.Count; i++) PaintRow(i);
            else PaintRow(rowHandle);
            SelectionChanged?.Invoke(this, new Data.SelectionChangedEventArgs());
        }

        void PaintRow(int i)
        {
            var t = Table;
            if (t == null || i < 0 || i >= t.Rows.Count) return;
            var row = t.Rows[i];
            bool isSelected = selected.Contains(i);
            if (CheckBoxes) row.Cells[0].Value = isSelected;
            var style = row.DefaultCellStyle;
            style.BackColor = style.SelectionBackColor = isSelected ? SelectedBack : i == focused ? FocusedBack : SystemColors.Window;
            style.ForeColor = style.SelectionForeColor = SystemColors.ControlText;
        }

        internal void ColumnsChanged() { if (!quiet && initCount == 0) Build(); }

        /// <summary>Reads the rows of GridControl.DataSource, clears the selection and focuses row 0.</summary>
        internal void Bind()
        {
            var source = GridControl?.DataSource;
            rows = source != null && ListBindingHelper.GetList(source) is IEnumerable list ? list.Cast<object>().ToList() : new List<object>();
            if (Columns.Count == 0 && source != null)
            {
                quiet = true;
                foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(source))
                    Columns.Add(new GridColumn { FieldName = p.Name, Caption = p.DisplayName, Visible = true });
                quiet = false;
            }
            int selectedBefore = selected.Count, prev = focused;
            selected.Clear();
            focused = rows.Count == 0 ? GridControl.InvalidRowHandle : 0;
            if (!OptionsSelection.MultiSelect && focused >= 0) selected.Add(focused);
            Build();
            if (focused != prev) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
            if (OptionsSelection.MultiSelect && selected.Count != selectedBefore)
                SelectionChanged?.Invoke(this, new Data.SelectionChangedEventArgs());
        }

        /// <summary>Recreates the table's columns and rows.</summary>
        internal override void Build()
        {
            var t = Table;
            if (t == null) return;
            quiet = true;
            t.Rows.Clear();
            t.Columns.Clear();
            shown.Clear();
            if (CheckBoxes)
            {
                t.Columns.Add(new DataGridViewCheckBoxColumn
                {
                    Width = 30, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Resizable = DataGridViewTriState.False
                });
                shown.Add(null);
            }
            var props = GridControl.DataSource == null ? null : ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                var type = props?.Find(c.FieldName, false)?.PropertyType;
                var sample = rows.Select(r => Value(r, c.FieldName)).FirstOrDefault(v => v != null);
                DataGridViewColumn col =
                    typeof(Image).IsAssignableFrom(type) || sample is Image ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom }
                    : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                if (col is DataGridViewImageColumn) col.DefaultCellStyle.NullValue = null;
                col.HeaderText = c.Caption;
                // Header clicks never sort in this stub, whereas a DevExpress GridView sorts by a
                // column when its header is clicked by default.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.MinimumWidth = Math.Max(c.MinWidth, 5);
                if (c.MaxWidth > 0)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.Width = Math.Max(col.MinimumWidth, Math.Min(c.Width, c.MaxWidth));
                }
                else col.FillWeight = Math.Max(1, Math.Min(c.Width, 1000));
                t.Columns.Add(col);
                shown.Add(c);
            }
            if (t.Columns.Count > 0)
                foreach (var r in rows)
                    t.Rows.Add(shown.Select(c => c == null ? false : Value(r, c.FieldName)).ToArray());
            quiet = false;
            PlaceCurrentCell();
            for (int i = 0; i < t.Rows.Count; i++) PaintRow(i);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; set; }
    }
}
