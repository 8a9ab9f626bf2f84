// Stands in for the commercial DevExpress utility types (appearances, image collections,
// look-and-feel settings and the enums the project's forms set), built on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Center }

    public enum FormatType { None, Numeric }

    public enum ToolTipIconType { None, Information }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly Control owner;
        private HorzAlignment hAlignment;

        public TextOptions(Control owner) { this.owner = owner; }

        public HorzAlignment HAlignment
        {
            get => hAlignment;
            set
            {
                hAlignment = value;
                if (owner is TextBox textBox)
                    textBox.TextAlign = value == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            }
        }
    }

    /// <summary>
    /// Colours and font of a control or a grid part; with an owner control, each value is applied
    /// to it as it is set.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control owner;
        private Font font;
        private Color backColor, foreColor;

        public AppearanceObject() : this(null) { }

        public AppearanceObject(Control owner)
        {
            this.owner = owner;
            TextOptions = new TextOptions(owner);
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }

        public Font Font
        {
            get => font;
            set { font = value; if (owner != null) owner.Font = value; }
        }

        public Color BackColor
        {
            get => backColor;
            set { backColor = value; if (owner != null) owner.BackColor = value; }
        }

        public Color ForeColor
        {
            get => foreColor;
            set { foreColor = value; if (owner != null) owner.ForeColor = value; }
        }
    }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>
    /// The images a form keeps in its resources; stored images are not carried over (blank
    /// placeholders stand for them).
    /// </summary>
    [Serializable]
    public class ImageCollectionStreamer { }

    public class ImageCollectionImages
    {
        private readonly List<Image> images = new List<Image>();
        private readonly List<string> keys = new List<string>();
        internal event EventHandler Changed;

        public int Count => images.Count;
        public Image this[int index] => images[index];

        public void SetKeyName(int index, string name) { keys[index] = name; }

        internal void Insert(int index, string name, Image image)
        {
            images.Insert(index, image);
            keys.Insert(index, name);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { container.Add(this); }

        public Size ImageSize { get; set; }
        public ImageCollectionStreamer ImageStream { get; set; }
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        public void InsertGalleryImage(string name, string galleryPath, Image image, int index)
        {
            Images.Insert(index, name, image);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.Utils.Animation
{
    public enum WaitingAnimatorType { Default, Line }
}

namespace DevExpress.Images
{
    /// <summary>
    /// The vendor's image gallery is not at hand: every gallery image is a blank placeholder.
    /// </summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();

        public Image GetImage(string path) => new Bitmap(32, 32);
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Skin, UltraFlat }

    /// <summary>
    /// Skin settings are kept but not drawn: controls keep the plain WinForms look.
    /// </summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container.Add(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer }
}
