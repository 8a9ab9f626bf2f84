/*
 * Shows a field's listing entries in a combo box and keeps the selection and the field value in
 * step. Each entry is a horizontal panel holding a label, tagged with its listing item. Rebuild
 * selects the entry whose number matches the field value, and a user's choice writes that entry's
 * number back through SetFieldValue. A flag raised during Rebuild keeps that programmatic
 * selection from being written back. While the field flashes, the combo box turns yellow on
 * tomato; afterwards it returns to its starting brushes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using telvedor;
using telvedor.Ixnera;

namespace Main.Commissioning
{
    public partial class UcFieldListing : Main.Commissioning.aClsFieldUserControl
    {
        /// <summary>
        /// True only while Rebuild assigns SelectedItem, so the selection handler ignores the event
        /// this raises.
        /// </summary>
        bool m_RebuildingSelection;
        Brush ForegroundBrush;
        Brush BackgroundBrush;

        public UcFieldListing()
        {
            InitializeComponent();

            // Taken after InitializeComponent so that the end of a flash can restore the brushes
            // set in markup.
            ForegroundBrush = cbolisting.Foreground;
            BackgroundBrush = cbolisting.Background;
        }

        public UcFieldListing(telvedor.IFieldSl _Field)
            : base(_Field)
        {
            InitializeComponent();

            ForegroundBrush = cbolisting.Foreground;
            BackgroundBrush = cbolisting.Background;

            foreach (var l in _Field.Listing) {
                var v = new StackPanel();
                v.Orientation = Orientation.Horizontal;
                // The tag carries the listing item, so Rebuild and the selection handler can read
                // its Nr back.
                v.Tag = l;

                var w = new Label();
                w.Content = l.Text;
                w.Margin = new Thickness(0, 0, 6, 0);
                if (!string.IsNullOrEmpty(l.Comment)) {
                    w.ToolTip = GetWPFTooltip(l.Text, l.Comment);
                }
                v.Children.Add(w);

                cbolisting.Items.Add(v);
            }

            cbolisting.ToolTip = GetWPFTooltip();
            _Field.Flashed += Field_Flashed;
        }

        public override void Rebuild()
        {
            long val = Convert.ToInt64(GetFieldValue());
            // Each entry whose Nr equals val is selected in turn, so with duplicate numbers the
            // last one wins. If nothing matches, the current selection stays.
            foreach (StackPanel v in cbolisting.Items) {
                var w = (telvedor.Ixnera.ClsListingItem)v.Tag;
                if (w.Nr == val) {
                    m_RebuildingSelection = true;
                    cbolisting.SelectedItem = v;
                    m_RebuildingSelection = false;
                }
            }
        }

        private void cbolisting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_RebuildingSelection) return;
            try {
                var v = (StackPanel)cbolisting.SelectedItem;
                telvedor.Ixnera.ClsListingItem li = (telvedor.Ixnera.ClsListingItem)v.Tag;
                SetFieldValue(li.Nr);
            } catch (Exception _Exception) {
                MessageBox.Show(_Exception.Message);
                Rebuild();
            }
        }

        private void Field_Flashed(bool FlashState, object Flashinfo)
        {
            if (FlashState) {
                cbolisting.Foreground = System.Windows.Media.Brushes.Yellow;
                cbolisting.Background = System.Windows.Media.Brushes.Tomato;
                // Focus is taken only when the box is enabled.
                if (cbolisting.IsEnabled) {
                    cbolisting.Focus();
                }
            } else {
                cbolisting.Foreground = ForegroundBrush;
                cbolisting.Background = BackgroundBrush;
            }
        }
    }
}
