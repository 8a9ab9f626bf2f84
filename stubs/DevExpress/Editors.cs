// Stands in for the commercial DevExpress editors (XtraForm, buttons, labels, text, check and
// picture editors, list box, message box), each built on the WinForms control it resembles.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, Vertical }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class SimpleButtonImageOptions
    {
        private readonly ButtonBase owner;

        public SimpleButtonImageOptions(ButtonBase owner) { this.owner = owner; }

        public Image Image { get => owner.Image; set => owner.Image = value; }
        public ImageList ImageList { get; set; }
    }

    public class SimpleButton : Button
    {
        private static readonly System.Windows.Forms.ToolTip toolTips = new System.Windows.Forms.ToolTip();
        private ImageCollection imageList;
        private int imageIndex = -1;
        private BorderStyles buttonStyle;

        public SimpleButton()
        {
            Appearance = new AppearanceObject(this);
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public AppearanceObject Appearance { get; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public PaintStyles PaintStyle { get; set; }

        public BorderStyles ButtonStyle
        {
            get => buttonStyle;
            set { buttonStyle = value; FlatStyle = value == BorderStyles.Flat ? FlatStyle.Flat : FlatStyle.Standard; }
        }

        public string ToolTip
        {
            get => toolTips.GetToolTip(this);
            set => toolTips.SetToolTip(this, value);
        }

        /// <summary>
        /// The button shows the image at ImageIndex of this collection, also when the images are
        /// added after the collection was assigned.
        /// </summary>
        public new ImageCollection ImageList
        {
            get => imageList;
            set
            {
                imageList = value;
                if (value != null) value.Images.Changed += (s, e) => ShowListImage();
                ShowListImage();
            }
        }

        public new int ImageIndex
        {
            get => imageIndex;
            set { imageIndex = value; ShowListImage(); }
        }

        private void ShowListImage()
        {
            if (imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count)
                Image = imageList.Images[imageIndex];
        }
    }

    public class CheckButton : SimpleButton
    {
        private bool isChecked;

        public event EventHandler CheckedChanged;

        public ToolTipIconType ToolTipIconType { get; set; }

        /// <summary>
        /// CheckedChanged is raised only when the value changes.
        /// </summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }
    }

    public class LabelControl : Label
    {
        public LabelControl() { Appearance = new AppearanceObject(this); }

        public AppearanceObject Appearance { get; }
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }

    /// <summary>
    /// A link in the text is written &lt;href=address&gt;text&lt;/href&gt;; a click on the label raises
    /// HyperlinkClick with that address.
    /// </summary>
    public class HyperlinkLabelControl : LabelControl
    {
        public bool LinkVisited { get; set; }

        public event HyperlinkClickEventHandler HyperlinkClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var link = System.Text.RegularExpressions.Regex.Match(Text, "<href=([^>]*)>");
            if (link.Success)
                HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = link.Groups[1].Value });
        }
    }

    /// <summary>
    /// A text box whose validation (on leaving it, or by DoValidate) asks InvalidValue for the
    /// error text when Validating cancels, and shows that text beside the box.
    /// </summary>
    public class TextEdit : TextBox
    {
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get; }

        /// <summary>
        /// Set by every text change and cleared by a validation that passes.
        /// </summary>
        public bool IsModified { get; set; }

        public event InvalidValueExceptionEventHandler InvalidValue;

        /// <summary>
        /// Validates an unmodified text as valid; otherwise raises Validating and returns false
        /// if it cancels.
        /// </summary>
        public bool DoValidate()
        {
            if (!IsModified) return true;
            CancelEventArgs e = new CancelEventArgs();
            OnValidating(e);
            if (e.Cancel) return false;
            OnValidated(EventArgs.Empty);
            return true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            IsModified = true;
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel)
            {
                InvalidValueExceptionEventArgs args = new InvalidValueExceptionEventArgs();
                InvalidValue?.Invoke(this, args);
                errorProvider.SetError(this, args.ErrorText);
                if (Properties.BeepOnError) SystemSounds.Beep.Play();
            }
            else
            {
                errorProvider.SetError(this, "");
                IsModified = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }
        public object StyleController { get; set; }

        public object EditValue
        {
            get => Checked;
            set => Checked = Convert.ToBoolean(value);
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Properties = new RepositoryItemPictureEdit(this);
        }

        public RepositoryItemPictureEdit Properties { get; }

        public object EditValue
        {
            get => Image;
            set => Image = value as Image;
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public object StyleController { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Flat }

    public enum PaintStyles { Default, Light }

    public enum CameraMenuItemVisibility { Auto }

    public enum PictureSizeMode { Clip, Zoom }

    public enum ExceptionMode { DisplayError, NoAction }

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public string ErrorText { get; set; } = "Invalid value";
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextBox owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            this.owner = owner;
            Appearance = new AppearanceObject(owner);
        }

        public AppearanceObject Appearance { get; }
        public bool BeepOnError { get; set; }
        public bool ReadOnly { get => owner.ReadOnly; set => owner.ReadOnly = value; }
        public int MaxLength { get => owner.MaxLength; set => owner.MaxLength = value; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        private readonly CheckBox owner;

        public RepositoryItemCheckEdit(CheckBox owner) { this.owner = owner; }

        public string Caption { get => owner.Text; set => owner.Text = value; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemPictureEdit : ISupportInitialize
    {
        private readonly PictureBox owner;
        private PictureSizeMode sizeMode;

        public RepositoryItemPictureEdit(PictureBox owner)
        {
            this.owner = owner;
            Appearance = new AppearanceObject(owner);
        }

        public AppearanceObject Appearance { get; }
        public bool AllowFocused { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public DefaultBoolean ShowEditMenuItem { get; set; }
        public bool ShowMenu { get; set; }
        public bool ReadOnly { get; set; }

        public PictureSizeMode SizeMode
        {
            get => sizeMode;
            set { sizeMode = value; owner.SizeMode = value == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.Normal; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
