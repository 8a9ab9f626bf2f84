/*
 * Base WPF control bound to one field. SetFieldValue raises a rebuilding flag while it writes, so
 * change handlers calling StartRebuild skip Rebuild during that write, and then it checks the
 * relations of the field's Sdo. Subclasses override Rebuild. GetWPFTooltip builds a styled title
 * and body panel from the field's documentation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using telvedor;
using Main.Classes;

namespace Main.Commissioning
{
	public class aClsFieldUserControl : UserControl
	{
		/// <summary>
		/// True only while SetFieldValue runs.
		/// </summary>
		private bool rebuilding;
		private readonly IField field;
		public aClsFieldUserControl()
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
				MessageBox.Show("kippekop!");
		}
		public aClsFieldUserControl(IField field)
		{
			this.field = field;
		}
		public void StartRebuild()
		{
			if (rebuilding == false)
				Rebuild();
		}
		public virtual void Rebuild()
		{
		}
		public object GetFieldValue()
		{
			return this.field.Value;
		}
		public void SetFieldValue(object value)
		{
			rebuilding = true;
			try
			{
				this.field.Value = value;
				//When setting a field value incorrectly, specific relations might be not satisfied
				List<aClsRelation> unsatisfied = ((aClsField)this.field).Sdo.GetUnsatisfiedRelations();
				// The new value stays assigned even when this throws; with 2 broken relations the
				// message reads "There are 2 unsatisfied relations".
				if (unsatisfied.Count > 0)
					throw new CommissioningNotPossibleException(String.Format("There are {0} unsatisfied relations", unsatisfied.Count));
			}
			finally
			{
				// Resetting in finally keeps a throwing setter or relation check from leaving the
				// flag set, which would block every later StartRebuild.
				rebuilding = false;
			}
		}
		public static object GetWPFTooltip(string title, string body)
		{
			// With a null or empty body, no tooltip is returned, not even the title.
			if (String.IsNullOrEmpty(body))
				return null;

			StackPanel stackPanel = new StackPanel();
			stackPanel.Children.Add(new TextBlock
			{
				Text = title,
				Padding = new Thickness(3),
				Margin = new Thickness(-3, -3, -4, 3),
				Background = new LinearGradientBrush(new Color { A = 255, R = 0, G = 153, B = 204 },
																 new Color { A = 255, R = 0, G = 76, B = 102 }, 90),
				Foreground = Brushes.Silver
			});
			stackPanel.Children.Add(new TextBox
			{
				Background = new SolidColorBrush(new Color { A = 255, R = 0, G = 80, B = 112 }),
				Foreground = Brushes.White,
				BorderThickness = new Thickness(0),
				Text = body,
				MaxWidth = 350,
				Margin = new Thickness(-3),
				Padding = new Thickness(8),
				TextWrapping = TextWrapping.Wrap
			});

			return stackPanel;
		}
		protected virtual object GetWPFTooltip()
		{
			// Any failure, such as a field that is not an aClsField or missing documentation,
			// yields no tooltip instead of an exception.
			try
			{
				aClsField field = (aClsField)this.field;
				// Every "ES" in the text is replaced with GlobalVar.txtES.
				string body = field.ParamInfo.Documentation.Text.Replace("ES", GlobalVar.txtES);
				return GetWPFTooltip(field.Name, body);
			}
			catch
			{
				return null;
			}
		}
	}
}
