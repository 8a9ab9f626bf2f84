/*
 * Builds the WPF editing control for a field and, for link fields, adds a "..." button that opens
 * a selection dialog. CreateControl picks a listing control for IFieldSl fields and a number
 * control for the rest. It then hooks ValueChanged so that each change rebuilds the control and
 * stamps LastChange. OpenFrmComboBox collects the values already used on the hardware, works out
 * the selectable texts from the field kind, and writes the item the user picks back to the field.
 * The picker reads resourceMemory and freeCSIs, which the factory holds as shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Button = System.Windows.Controls.Button;

namespace Main.Commissioning
{
	#region Interface Implementation
	public class ClsFieldControlFactory_WPF : IFieldControlFactory
	{
		#region Public Properties
		/// <summary>
		/// Set to the local time whenever any field that got a control from this factory raises
		/// ValueChanged.
		/// </summary>
		public DateTime LastChange;
		#endregion
		#region Private Properties
		private aClsResMem resourceMemory;
		private List<ClsFreeCSI> freeCSIs;
		#endregion
		#region Methods
		public object CreateControl(IField field, bool showUnit, aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
		{
			// Kept on the factory; each picker button sets them again from the call that made it
			// before the picker opens.
			this.resourceMemory = resourceMemory;
			this.freeCSIs = freeCSIs;
			aClsFieldUserControl fieldControl;
			if (field is IFieldSl)
				fieldControl = new UcFieldListing((IFieldSl)field);
			else
			{
				fieldControl = new UcFieldNumber(field, showUnit);
				if (field is IFieldValue_XXX_Link)
				{
					// The field rides in Tag so OpenFrmComboBox can recover it from the sender
					// alone.
					Button btn = new Button
					{
						Content = "...",
						Height = 15,
						Width = 15,
						Background = Brushes.White,
						Tag = field
					};
					btn.Click += (s, e) => { this.resourceMemory = resourceMemory; this.freeCSIs = freeCSIs; OpenFrmComboBox(s, e); };
					((UcFieldNumber)fieldControl).spGeneral.Children.Insert(1, btn);
					((UcFieldNumber)fieldControl).tbValue.MaxWidth = 135;
					((UcFieldNumber)fieldControl).tbValue.IsReadOnlyCaretVisible = true;
				}
			}
			// Fills the control once before any change event has fired.
			fieldControl.Rebuild();
			// The delegate captures fieldControl, so the field's event keeps the control
			// referenced; StartRebuild skips the rebuild while the control itself is writing the
			// value.
			field.ValueChanged += (a, b) => { fieldControl.StartRebuild(); LastChange = DateTime.Now; };
			return fieldControl;
		}
		private void OpenFrmComboBox(object sender, RoutedEventArgs e)
		{
			// The as-cast turns a Tag that is not an aClsField into null, which ends in the
			// exception below.
			aClsField field = ((Button)sender).Tag as aClsField;
			if (field == null)
				throw new CommissioningNotPossibleException("Unknown Field");
			List<string> actualValues = new List<string>();
			//collect all already filled values in the motor amyplifier (for filtering the same items out of the combobox)
			//SYSTEM PARAMETER:
			if (field is FieldMPLink)
				foreach (aClsBaseFunction bf in (field).Sdo.Mk5Src.Hardware.GetAllBaseFunctions())
					actualValues.Add(bf.MPL.Value.ToString());
			//FMLIST PARAMETERS:
			if (field is FieldCSILink)
			{
				// Reads the "Name_CSI" entry of every parameter set under every base function.
				foreach (aClsBaseFunction bf in (field).Sdo.Mk5Src.Hardware.GetAllBaseFunctions())
					foreach (aClsFuncPSS pss in bf.Nodes)
						foreach (ClsSdo ps in pss.Nodes)
							actualValues.Add(ps["Name_CSI", true].Value.ToString());

				// Specialised alarms with a fixed CSI count as used too; alarms whose CSI_Fixed is
				// null add nothing.
				ClsSpecAlarms specAlarms = new ClsSpecAlarms((field).Sdo.Mk5Src);
				foreach (ClsFuncSpecAlarm spAlarm in specAlarms.Nodes)
					if (spAlarm.CSI_Fixed != null)
						actualValues.Add(spAlarm.CSI_Fixed.Value.ToString());
			}

			List<string> possibleValues = new List<string>();
			// Family sources win over the link kind and take their texts from the application
			// settings; other field kinds leave the list empty, so the dialog opens with no
			// choices.
			if (field.Sdo.Mk5Src.IsFamily)
			{
				possibleValues = ((IFieldValue_XXX_Link)field).PossibleValuesTexts(field.Sdo.Mk5Src.AppSettings.Cores.Tc5.Texts(field.Sdo.Mk5Src.TextType));
			}
			else if (field is IFieldValue_MPL_IData_Counter_Link)
			{
				possibleValues = ((IFieldValue_MPL_IData_Counter_Link)field).PossibleValuesTexts(resourceMemory);
			}
			else if (field is IFieldValue_CSILink)
			{
				possibleValues = ((IFieldValue_CSILink)field).PossibleValuesTexts(resourceMemory, freeCSIs);
			}
			FrmComboBox<string> frm = new FrmComboBox<string>(possibleValues.ToArray(), actualValues, field.ToString());
			// Any result other than OK leaves the field value untouched.
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				field.Value = frm.SelectedItem;
			}
		}
		#endregion
	}
	#endregion
}
