// Stand-in: replaces the shared DevExpress types (DevExpress.Utils, .Utils.Svg, .Utils.Behaviors,
// DevExpress.Data, .Data.Mask) with the few members the program uses, on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False }

    /// <summary>List with AddRange that tells its owner when an item is added or the list changes.</summary>
    public class DXCollection<T> : Collection<T>
    {
        internal Action<T> Added;
        internal Action Changed;
        public void AddRange(IEnumerable<T> items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Added?.Invoke(item); Changed?.Invoke(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Added?.Invoke(item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
    }

    /// <summary>Font and colours; applied to the target control when one is given.</summary>
    public class AppearanceObject
    {
        readonly Control target;
        Font font; Color back, fore;
        public AppearanceObject(Control target = null) { this.target = target; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Font Font { get => font; set { font = value; Apply(); } }
        public Color BackColor { get => back; set { back = value; Apply(); } }
        public Color ForeColor { get => fore; set { fore = value; Apply(); } }

        void Apply()
        {
            if (target == null) return;
            if (font != null) target.Font = font;
            if (!back.IsEmpty) target.BackColor = back;
            if (!fore.IsEmpty) target.ForeColor = fore;
            else if (!back.IsEmpty && target is ButtonBase && back.GetBrightness() < 0.4f) target.ForeColor = Color.White;
        }
    }

    public class ImageOptions
    {
        public Svg.SvgImage SvgImage { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>An image read from the resources; nothing here draws it.</summary>
    [TypeConverter(typeof(SvgImageConverter))]
    public class SvgImage
    {
        public SvgImage(byte[] data) { }
        /// <summary>Used by the .resources reader for a ResXFileRef to an .svg file.</summary>
        public SvgImage(Stream stream) { }
    }

    /// <summary>Lets a preserialized .resources entry (bytes of an .svg file) become an SvgImage.</summary>
    public class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is byte[] b ? new SvgImage(b) : base.ConvertFrom(context, culture, value);
    }
}

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Data
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : EventArgs { }
}

namespace DevExpress.Data.Mask
{
    /// <summary>Marker type named in MaskSettings; a TextEdit given it accepts digits only.</summary>
    public class NumericMaskManager { }
}
