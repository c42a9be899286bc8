// Stand-in: replaces the DevExpress editors (DevExpress.XtraEditors, .Controls, .Repository) with
// small System.Windows.Forms controls holding only the members the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Default }
    public enum ButtonPredefines { Combo }

    /// <summary>A drop-down button of a LookUpEdit; the combo box draws its own.</summary>
    public class EditorButton
    {
        /// <summary>
        /// The kind is ignored in this stub, whereas DevExpress stores it as the button's Kind;
        /// here the combo box draws its own arrow whatever buttons are added.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings object behind an editor's Properties; a change calls the editor back.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal Action Changed;
        public RepositoryItem(Control target = null) { Appearance = new AppearanceObject(target); }
        protected T G<T>(T fallback = default, [CallerMemberName] string name = null) =>
            values.TryGetValue(name, out var v) ? (T)v : fallback;
        protected void S(object value, [CallerMemberName] string name = null) { values[name] = value; Changed?.Invoke(); }

        public AppearanceObject Appearance { get; }
        /// <summary>
        /// Only stored in this stub, so an editor's height is never fitted to its font, as
        /// DevExpress does while AutoHeight is true.
        /// </summary>
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get => G<bool>(); set => S(value); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TextEditAdvancedModeOptions
    {
        internal Action Changed;
        string label;
        public string Label { get => label; set { label = value; Changed?.Invoke(); } }
    }

    /// <summary>Mask settings are kept; only a NumericMaskManager has an effect (digits only).</summary>
    public class MaskSettings
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void Set(string name, object value) => Values[name] = value;
        public object Get(string name) => Values.TryGetValue(name, out var v) ? v : null;
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit(Control target = null) : base(target) { AdvancedModeOptions.Changed = () => Changed?.Invoke(); }
        public TextEditAdvancedModeOptions AdvancedModeOptions { get; } = new TextEditAdvancedModeOptions();
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public int MaxLength { get => G<int>(); set => S(value); }
        public char PasswordChar { get => G<char>(); set => S(value); }
        public bool UseSystemPasswordChar { get => G<bool>(); set => S(value); }
        /// <summary>
        /// UseAdvancedMode is only stored here, and the AdvancedModeOptions label is drawn
        /// regardless of it, while DevExpress applies advanced-mode options only in advanced mode.
        /// </summary>
        public DefaultBoolean UseAdvancedMode { get; set; }
        public bool BeepOnError { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
        /// <summary>
        /// A numeric mask here lets through only digits and control keys, so a sign or decimal
        /// separator is refused; DevExpress instead accepts input by the mask's format.
        /// </summary>
        internal bool Numeric => MaskSettings.Get("MaskManagerType") as Type == typeof(Data.Mask.NumericMaskManager);
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit(Control target = null) : base(target) { }
        public string Caption { get => G(""); set => S(value); }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        readonly ProgressBar bar;
        public RepositoryItemProgressBar(ProgressBar bar) { this.bar = bar; }
        public int Maximum { get => bar.Maximum; set => bar.Maximum = value; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName, string caption = null) { FieldName = fieldName; Caption = caption ?? fieldName; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }

    public class LookUpColumnInfoCollection : DXCollection<LookUpColumnInfo>
    {
        public LookUpColumnInfo this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        public RepositoryItemLookUpEdit(Control target = null) : base(target) { }
        public object DataSource { get => G<object>(); set => S(value); }
        public string ValueMember { get => G(""); set => S(value); }
        public string DisplayMember { get => G(""); set => S(value); }
        public int DropDownRows { get => G(7); set => S(value); }
        public string NullText { get => G(""); set => S(value); }
        public DXCollection<EditorButton> Buttons { get; } = new DXCollection<EditorButton>();
        /// <summary>
        /// Columns, ShowHeader and ShowFooter are kept but drawn by nothing here: the list shows
        /// one DisplayMember text per item, unlike the multi-column DevExpress drop-down with its
        /// header and footer.
        /// </summary>
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowFooter { get; set; } = true;
        public bool ShowHeader { get; set; } = true;

        /// <summary>One column per public property of the data source's item type.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            var itemType = DataSource?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                ?.GetGenericArguments()[0];
            var props = itemType != null ? TypeDescriptor.GetProperties(itemType)
                : ListBindingHelper.GetListItemProperties(DataSource);
            foreach (PropertyDescriptor p in props) Columns.Add(new LookUpColumnInfo(p.Name));
        }

        internal static object Member(object item, string member) =>
            string.IsNullOrEmpty(member) ? item : TypeDescriptor.GetProperties(item)[member]?.GetValue(item);
    }
}

namespace DevExpress.XtraEditors
{
    public class IconOptions
    {
        public Image Image { get; set; }
    }

    public class XtraForm : Form
    {
        /// <summary>
        /// Only stored in this stub, so the form's icon does not change, unlike DevExpress, where
        /// IconOptions.Image becomes the form's icon.
        /// </summary>
        public IconOptions IconOptions { get; } = new IconOptions();
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
    }

    /// <summary>Panel with a thin border unless BorderStyle is NoBorder.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles border = BorderStyles.Default;
        public PanelControl() { Appearance = new AppearanceObject(this); Padding = new Padding(2); ResizeRedraw = true; }
        public AppearanceObject Appearance { get; }
        public new BorderStyles BorderStyle
        {
            get => border;
            set { border = value; Padding = new Padding(value == BorderStyles.NoBorder ? 0 : 2); Invalidate(); }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (border != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(200, 200, 200), ButtonBorderStyle.Solid);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
        /// <summary>
        /// The images are only stored; the button here shows text alone, while a DevExpress
        /// SimpleButton draws its ImageOptions image.
        /// </summary>
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }

    /// <summary>A horizontal line across the middle of the control.</summary>
    public class SeparatorControl : Control, ISupportInitialize
    {
        public SeparatorControl() { ResizeRedraw = true; }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(Pens.Silver, 2, Height / 2, Width - 3, Height / 2);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(this); }
        public RepositoryItemProgressBar Properties { get; }
        public object MenuManager { get; set; }
        public int Position { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        public object EditValue { get => Position; set => Position = Convert.ToInt32(value); }
    }

    /// <summary>Text box with the AdvancedModeOptions.Label shown as a small caption above it.</summary>
    public class TextEdit : XtraUserControl
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Top };
        readonly Label caption = new Label { Dock = DockStyle.Top, Visible = false, ForeColor = Color.DimGray, TextAlign = ContentAlignment.MiddleLeft };
        const int CaptionHeight = 14;

        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(box) { Changed = Apply };
            Controls.Add(box);
            Controls.Add(caption);
            Size = new Size(100, 20);
            box.TextChanged += (s, e) => OnTextChanged(e);
            box.Validated += (s, e) => OldEditValue = box.Text;
            box.KeyPress += (s, e) =>
            {
                if (Properties.Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) e.Handled = true;
            };
        }

        void Apply()
        {
            var p = Properties;
            box.ReadOnly = p.ReadOnly;
            // A MaxLength of 0 means no limit in DevExpress; in this stub it becomes the TextBox
            // default of 32767 characters.
            box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            box.PasswordChar = p.PasswordChar;
            box.UseSystemPasswordChar = p.UseSystemPasswordChar;
            caption.Text = p.AdvancedModeOptions.Label;
            Arrange();
        }

        /// <summary>Caption above the box when the height allows, else to its left.</summary>
        void Arrange()
        {
            caption.Visible = caption.Text.Length > 0;
            if (Height >= CaptionHeight + box.Height) { caption.Dock = DockStyle.Top; caption.Height = CaptionHeight; }
            else { caption.Dock = DockStyle.Left; caption.Width = TextRenderer.MeasureText(caption.Text, caption.Font).Width + 6; }
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); Arrange(); }

        public RepositoryItemTextEdit Properties { get; }
        [Browsable(true)]
        public override string Text { get => box.Text; set => OldEditValue = box.Text = value ?? ""; }
        public object EditValue { get => box.Text; set => Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        /// <summary>The last value set in code or left by the user (validated).</summary>
        public object OldEditValue { get; private set; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); box.Focus(); }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
            Properties.Changed = () => { Text = Properties.Caption; AutoCheck = !Properties.ReadOnly; };
        }
        public RepositoryItemCheckEdit Properties { get; }
        public object EditValue { get => Checked; set => Checked = value != null && Convert.ToBoolean(value); }
    }

    /// <summary>Drop-down list filled from Properties.DataSource; EditValue is the chosen item's ValueMember
    /// (null until one is chosen, when Properties.NullText is shown).</summary>
    public class LookUpEdit : ComboBox
    {
        sealed class Entry
        {
            public object Value; public string Text;
            public override string ToString() => Text;
        }

        object value;
        bool filling;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties = new RepositoryItemLookUpEdit(this) { Changed = Fill };
        }

        public RepositoryItemLookUpEdit Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => value;
            set
            {
                if (Equals(value, this.value)) return;
                this.value = value;
                SelectCurrent();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void Fill()
        {
            filling = true;
            BeginUpdate();
            Items.Clear();
            var p = Properties;
            if (p.DataSource != null && ListBindingHelper.GetList(p.DataSource) is IEnumerable list)
                foreach (var o in list)
                    Items.Add(new Entry
                    {
                        Value = RepositoryItemLookUpEdit.Member(o, p.ValueMember),
                        Text = Convert.ToString(RepositoryItemLookUpEdit.Member(o, p.DisplayMember), CultureInfo.CurrentCulture)
                    });
            MaxDropDownItems = Math.Max(1, Math.Min(100, p.DropDownRows));
            EndUpdate();
            filling = false;
            SelectCurrent();
        }

        void SelectCurrent()
        {
            filling = true;
            int index = -1;
            for (int i = 0; i < Items.Count && index < 0; i++)
                if (Equals(((Entry)Items[i]).Value, value)) index = i;
            SelectedIndex = index;
            filling = false;
            Invalidate();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!filling && SelectedItem is Entry entry) EditValue = entry.Value;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            bool none = e.Index < 0 || e.Index >= Items.Count;
            var color = none ? SystemColors.GrayText : (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
            TextRenderer.DrawText(e.Graphics, none ? Properties.NullText : Items[e.Index].ToString(), Font, e.Bounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
