/*
 * Edits a field's value as text, optionally followed by a short unit label. Rebuild writes the
 * value into the text box under a flag, so the TextChanged handler does not send it back. Every
 * user edit goes to SetFieldValue, and a rejected value turns the box light pink. While the field
 * flashes, the box turns yellow on tomato and its text is selected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using telvedor;
using telvedor.Ixnera;

namespace Main.Commissioning
{
    public partial class UcFieldNumber : Main.Commissioning.aClsFieldUserControl
    {

        bool m_Rebuilding;

        public UcFieldNumber()
        {
            InitializeComponent();
        }

        public UcFieldNumber(telvedor.IField _Field, bool ShowUnit)
            : base(_Field)
        {
            InitializeComponent();

            try {
                tbValue.ToolTip = GetWPFTooltip();

                if (ShowUnit) {
                    // Any exception in this block, this cast included, sets the unit to "/". If it
                    // comes before the Flashed subscription, that subscription is skipped.
                    telvedor.aClsField v = (telvedor.aClsField)_Field;
                    lblUnit.Text = telvedor.Ixnera.ClsUnitDef2.GetShortType(v.Visual.MemUnit);
                } else spGeneral.Children.Remove(lblUnit);

                _Field.Flashed += Field_Flashed;

            } catch {
                lblUnit.Text = "/";
            } 
        }

        public override void Rebuild()
        {
            m_Rebuilding = true;
            tbValue.Text = GetFieldValue().ToString();
            m_Rebuilding = false;
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_Rebuilding) return;
            try {
                // The raw text is passed as is. Normal colours return only when the value is
                // accepted.
                SetFieldValue(tbValue.Text);
                tbValue.Foreground = SystemColors.ControlTextBrush;
                tbValue.Background = System.Windows.Media.Brushes.White;
            } catch {
                tbValue.Background = Brushes.LightPink;
            }
        }

        private void Field_Flashed(bool FlashState, object Flashinfo)
        {
            if (FlashState) {
                tbValue.Foreground = Brushes.Yellow;
                tbValue.Background = Brushes.Tomato;

                if (tbValue.IsEnabled) {
                    tbValue.Focus();
                    tbValue.SelectAll();
                }
            } else {
                tbValue.Foreground = SystemColors.ControlTextBrush;
                // Text that differs from the field value, such as a rejected edit still in the
                // box, stays pink after the flash ends.
                if (tbValue.Text == GetFieldValue().ToString()) tbValue.Background = System.Windows.Media.Brushes.White;
                else tbValue.Background = Brushes.Pink;
            }
        }
    }

}
