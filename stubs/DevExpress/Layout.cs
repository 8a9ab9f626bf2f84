// Stands in for the commercial DevExpress LayoutControl (a panel that places each item's control
// in the item's cell and closes the gap of hidden items in a top-down group) and ProgressPanel (a
// caption, a description and a running bar).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom }

    public abstract class BaseLayoutItem : ISupportInitialize
    {
        private LayoutVisibility visibility;

        internal event EventHandler Changed;

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;

        public LayoutVisibility Visibility
        {
            get => visibility;
            set { visibility = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }
    }

    public class LayoutItemCollection : List<BaseLayoutItem> { }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        private const int GroupPadding = 10, ItemPadding = 2;
        private LayoutControlGroup root;

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public LayoutControlGroup Root
        {
            get => root;
            set { root = value; PerformLayout(); }
        }

        /// <summary>
        /// Each visible item's control fills the item's cell less the paddings. In a top-down
        /// group the visible items are stacked in the order of their places, so a hidden item
        /// leaves no gap.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null) return;
            int top = 0;
            foreach (BaseLayoutItem item in root.Items.OrderBy(i => i.Location.Y))
            {
                bool visible = item.Visibility != LayoutVisibility.Never;
                Rectangle cell = new Rectangle(item.Location.X, root.FlowDirection == FlowDirection.TopDown ? top : item.Location.Y, item.Size.Width, item.Size.Height);
                if (visible) top = cell.Bottom;
                if (item is LayoutControlItem controlItem && controlItem.Control != null)
                {
                    controlItem.Control.Visible = visible;
                    cell.Offset(GroupPadding, GroupPadding);
                    cell.Inflate(-ItemPadding, -ItemPadding);
                    controlItem.Control.Bounds = cell;
                }
            }
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit()
        {
            if (root != null)
                foreach (BaseLayoutItem item in root.Items) item.Changed += (s, e) => PerformLayout();
            PerformLayout();
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Panel
    {
        private readonly Label captionLabel = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 22 };
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 18 };
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
        private bool showDescription = true;
        private int lineHeight;

        public ProgressPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Appearance = new AppearanceObject(this);
            lineHeight = bar.Height;
            Controls.AddRange(new Control[] { bar, descriptionLabel, captionLabel });
        }

        public AppearanceObject Appearance { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public int AnimationElementCount { get; set; }
        public float AnimationSpeed { get; set; }
        public int AnimationToTextDistance { get; set; }
        public int BarAnimationElementThickness { get; set; }
        public new BorderStyles BorderStyle { get; set; }
        public ContentAlignment ContentAlignment { get; set; }
        public WaitingAnimatorType WaitAnimationType { get; set; }

        public string Caption
        {
            get => captionLabel.Text;
            set => captionLabel.Text = value;
        }

        public string Description
        {
            get => descriptionLabel.Text;
            set => descriptionLabel.Text = value;
        }

        public bool ShowDescription
        {
            get => showDescription;
            set => descriptionLabel.Visible = showDescription = value;
        }

        /// <summary>
        /// The height of the running bar; 0 hides it.
        /// </summary>
        public int LineAnimationElementHeight
        {
            get => lineHeight;
            set
            {
                lineHeight = value;
                bar.Visible = value > 0;
                if (value > 0) bar.Height = value;
            }
        }
    }
}
