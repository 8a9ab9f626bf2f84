/*
 * Defines fourteen analog-input variants of aClsBFAI, one per measured quantity and scale. Each
 * class overrides FunctionName, SpecialUnit and TextType, and has four constructors that forward
 * to the matching base constructor. After the base constructor returns, each constructor sets both
 * image keys and writes its own AnalogInputTypes value into the "Input Type" dataset entry.
 * Several classes share an image key and a text type, so the "Input Type" entry and FunctionName
 * are what set them apart. Only ClsBFPress_mBar overrides SdoDef, and only its SpecialUnit reads
 * the dataset.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telvedor
{
	#region "Temperature"

	/// <summary>
	/// Temperature input. Its SpecialUnit is a fixed label whatever the dataset holds; only
	/// ClsBFPress_mBar builds the label from a dataset entry.
	/// </summary>
	public class ClsBFTemperature : aClsBFAI
	{
		public override string FunctionName => "Temperature";
		public override string SpecialUnit => "T - 0.1 °C";
		/// <summary>
		/// This selects the TEMP text category. No other class here uses it.
		/// </summary>
		protected internal override eTextTypes TextType => eTextTypes.TEMP;

		/// <summary>
		/// This overload takes an XML node, an I/O name and a texts collection, and passes all of
		/// them unchanged to the base. The two lines in the body run only after the base
		/// constructor has finished.
		/// </summary>
		internal ClsBFTemperature(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			// The chained assignment gives ImageKey and SelectedImageKey the same key. The icon
			// therefore does not change when the item is selected.
			ImageKey = SelectedImageKey = "Temperature";
			// C# runs the base constructor first, so this assignment replaces any "Input Type"
			// value the base left in the dataset, including one it may have read from the node.
			// Any new constructor must repeat these two lines, or the input loses its type.
			Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
		}
	
		/// <summary>
		/// Same as the node overload above, but it takes a resMem object and a list of free CSI
		/// entries instead of a texts collection.
		/// </summary>
		internal ClsBFTemperature(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Temperature";
			Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
		}
	
		/// <summary>
		/// A public overload with no XML node and no I/O name. Only the source and the texts
		/// collection go to the base.
		/// </summary>
		public ClsBFTemperature(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Temperature";
			Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
		}
	
		/// <summary>
		/// A public overload with no node, using the resMem and free CSI list instead of texts.
		/// </summary>
		public ClsBFTemperature(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Temperature";
			Dataset["Input Type", true].Value = AnalogInputTypes.Temperature;
		}
	}
	
	#endregion

	#region "Vibration"

	/// <summary>
	/// Vibration input with a 0.01 micron label. It shares the VIBRA text type and the "Vibration"
	/// image key with ClsBFHighVibration.
	/// </summary>
	public class ClsBFVibration : aClsBFAI
	{
		public override string FunctionName => "Vibration";
		public override string SpecialUnit => "Vib - 0.01 Micron";
		/// <summary>
		/// ClsBFHighVibration uses this same text category, so text lookups give the same result
		/// for both classes.
		/// </summary>
		protected internal override eTextTypes TextType => eTextTypes.VIBRA;

		/// <summary>
		/// The constructors follow the same four-overload pattern as ClsBFTemperature. Each
		/// forwards to the base and then stamps AnalogInputTypes.Vibration.
		/// </summary>
		internal ClsBFVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.Vibration;
		}
	
		internal ClsBFVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.Vibration;
		}
	
		public ClsBFVibration(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.Vibration;
		}
	
		public ClsBFVibration(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.Vibration;
		}
	}
	#endregion

	#region "High Vibration"

	/// <summary>
	/// High-range vibration input. It differs from ClsBFVibration only in FunctionName, in a unit
	/// label scaled at 0.1 micron instead of 0.01, and in the "Input Type" value it writes.
	/// </summary>
	public class ClsBFHighVibration : aClsBFAI
	{
		public override string FunctionName => "High Vibration";

		/// <summary>
		/// The scale in this label is ten times coarser than ClsBFVibration's.
		/// </summary>
		public override string SpecialUnit => "Vib - 0.1 Micron";

		protected internal override eTextTypes TextType => eTextTypes.VIBRA;

		internal ClsBFHighVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			// This reuses the "Vibration" image key rather than having its own. In the tree both
			// vibration kinds look alike, and only the "Input Type" entry below tells them apart.
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighVibration;
		}
	
		internal ClsBFHighVibration(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Vibration";
			// The value written is HighVibration, not Vibration, even though the image and text
			// type match ClsBFVibration.
			Dataset["Input Type", true].Value = AnalogInputTypes.HighVibration;
		}
	
		public ClsBFHighVibration(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighVibration;
		}
	
		public ClsBFHighVibration(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Vibration";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighVibration;
		}
	}
	#endregion

	#region "Speed"

	/// <summary>
	/// Speed input labelled in rpm. It shares the SPEED text type and the "Speed" image key with
	/// ClsBFHighSpeed.
	/// </summary>
	public class ClsBFSpeed : aClsBFAI
	{
		public override string FunctionName => "Speed";

		public override string SpecialUnit => "Speed - rpm";
		protected internal override eTextTypes TextType => eTextTypes.SPEED;

		/// <summary>
		/// These are the usual four overloads. Each one writes AnalogInputTypes.Speed after the
		/// base constructor has run.
		/// </summary>
		internal ClsBFSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.Speed;
		}
	
		internal ClsBFSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.Speed;
		}
	
		public ClsBFSpeed(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.Speed;
		}
	
		public ClsBFSpeed(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.Speed;
		}
	}
	#endregion

	#region "High speed"

	/// <summary>
	/// High-range speed input. Its label is in steps of 10 rpm, for example a raw 150 reads as 1500
	/// rpm under this label, against plain rpm for ClsBFSpeed.
	/// </summary>
	public class ClsBFHighSpeed : aClsBFAI
	{
		public override string FunctionName => "High speed";
		public override string SpecialUnit => "Speed - 10 rpm";
		protected internal override eTextTypes TextType => eTextTypes.SPEED;

		internal ClsBFHighSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			// This shares the "Speed" image with ClsBFSpeed. The HighSpeed value written on the
			// next line is what distinguishes the two.
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighSpeed;
		}
	
		internal ClsBFHighSpeed(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighSpeed;
		}
	
		public ClsBFHighSpeed(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighSpeed;
		}
	
		public ClsBFHighSpeed(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Speed";
			Dataset["Input Type", true].Value = AnalogInputTypes.HighSpeed;
		}
	}
	#endregion

	#region "Velocity"

	/// <summary>
	/// Velocity input labelled in mm/s. It is the only class here with the VELOCITY text type and
	/// the "Velocity" image key.
	/// </summary>
	public class ClsBFVelocity : aClsBFAI
	{
		public override string FunctionName => "Velocity";

		public override string SpecialUnit => "Vel - mm/s";

		protected internal override eTextTypes TextType => eTextTypes.VELOCITY;

		/// <summary>
		/// Each overload forwards its arguments unchanged and then sets AnalogInputTypes.Velocity.
		/// </summary>
		internal ClsBFVelocity(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Velocity";
			Dataset["Input Type", true].Value = AnalogInputTypes.Velocity;
		}
	
		internal ClsBFVelocity(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Velocity";
			Dataset["Input Type", true].Value = AnalogInputTypes.Velocity;
		}
	
		public ClsBFVelocity(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Velocity";
			Dataset["Input Type", true].Value = AnalogInputTypes.Velocity;
		}
	
		public ClsBFVelocity(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Velocity";
			Dataset["Input Type", true].Value = AnalogInputTypes.Velocity;
		}
	}
	#endregion

	#region "Pressure (MBar)"

	/// <summary>
	/// Pressure input in millibar. Unlike its siblings, its unit label depends on the dataset, and
	/// it supplies its own SDO definition.
	/// </summary>
	public class ClsBFPress_mBar : aClsBFAI
	{
		public override string FunctionName => "Pressure (mBar)";

		/// <summary>
		/// This is computed on each read, so it follows later changes to the "Pressure Measurement"
		/// entry with no caching.
		/// </summary>
		public override string SpecialUnit
		{
			get
			{
				// The Contains check comes first so that a dataset without this entry is never
				// indexed. Example: the entry holds 1, giving "P - mBar(a)". If it holds 0, or is
				// missing, the result is "P - mBar". Convert.ToInt16 turns a null value into 0,
				// which also gives the plain label.
				if (Dataset.Contains("Pressure Measurement") && Convert.ToInt16(Dataset["Pressure Measurement", true].Value) == 1)
				{
					return "P - mBar(a)";
				}
				return "P - mBar";
			}
		}

		protected internal override eTextTypes TextType => eTextTypes.PRES;

		/// <summary>
		/// Only this class overrides SdoDef, taking the analog-input definition from the hardware
		/// reached through mk5Source. The expression body calls GetAnaIn on every access.
		/// </summary>
		protected override ClsSdoDef SdoDef => mk5Source.App.Hardware.GetAnaIn();

		internal ClsBFPress_mBar(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			// All four pressure classes share the "Pressure" image key and the PRES text type.
			// Only the "Input Type" value on the next line marks this one as millibar.
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_mBar;
		}
	
		internal ClsBFPress_mBar(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_mBar;
		}
	
		public ClsBFPress_mBar(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_mBar;
		}
	
		public ClsBFPress_mBar(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_mBar;
		}
	}
	#endregion

	#region "Pressure (cBar)"

	/// <summary>
	/// Centibar pressure input with a fixed label. It has none of the dataset-driven unit or SdoDef
	/// logic of ClsBFPress_mBar.
	/// </summary>
	public class ClsBFPress_cBar : aClsBFAI
	{
		public override string FunctionName => "Pressure (cBar)";
		public override string SpecialUnit => "P - cBar";
		protected internal override eTextTypes TextType => eTextTypes.PRES;

		/// <summary>
		/// The four overloads mirror those of the other pressure classes and write Pressure_cBar.
		/// </summary>
		internal ClsBFPress_cBar(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_cBar;
		}
	
		internal ClsBFPress_cBar(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_cBar;
		}
	
		public ClsBFPress_cBar(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_cBar;
		}
	
		public ClsBFPress_cBar(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_cBar;
		}
	}
	#endregion

	#region "Pressure (dBar)"

	/// <summary>
	/// Decibar pressure input. Apart from its name, label and "Input Type" value, it matches
	/// ClsBFPress_cBar.
	/// </summary>
	public class ClsBFPress_dBar : aClsBFAI
	{
		public override string FunctionName => "Pressure (dBar)";

		public override string SpecialUnit => "P - dBar";

		protected internal override eTextTypes TextType => eTextTypes.PRES;

		/// <summary>
		/// Each overload sets the shared "Pressure" image and then writes Pressure_dBar.
		/// </summary>
		internal ClsBFPress_dBar(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_dBar;
		}
	
		internal ClsBFPress_dBar(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_dBar;
		}
	
		public ClsBFPress_dBar(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_dBar;
		}
	
		public ClsBFPress_dBar(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_dBar;
		}
	}
	#endregion

	#region "Pressure (Pa)"

	/// <summary>
	/// Pascal pressure input with a fixed "P - Pa" label and the shared PRES text type.
	/// </summary>
	public class ClsBFPress_Pascal : aClsBFAI
	{
		public override string FunctionName => "Pressure (Pa)";
		public override string SpecialUnit => "P - Pa";
		protected internal override eTextTypes TextType => eTextTypes.PRES;

		/// <summary>
		/// The four overloads forward to the base and then write Pressure_Pa.
		/// </summary>
		internal ClsBFPress_Pascal(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_Pa;
		}
	
		internal ClsBFPress_Pascal(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_Pa;
		}
	
		public ClsBFPress_Pascal(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_Pa;
		}
	
		public ClsBFPress_Pascal(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Pressure";
			Dataset["Input Type", true].Value = AnalogInputTypes.Pressure_Pa;
		}
	}
	#endregion

	#region "Percentage"

	/// <summary>
	/// Whole-percent input. All four percentage classes use the PERCT text type.
	/// </summary>
	public class ClsBFPercentage : aClsBFAI
	{
		public override string FunctionName => "Percentage";

		public override string SpecialUnit => "Pct - %";

		protected internal override eTextTypes TextType => eTextTypes.PERCT;

		/// <summary>
		/// Each overload sets the shared "Percentage" image key and then writes
		/// AnalogInputTypes.Percentage.
		/// </summary>
		internal ClsBFPercentage(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage;
		}
	
		internal ClsBFPercentage(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage;
		}
	
		public ClsBFPercentage(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage;
		}
	
		public ClsBFPercentage(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage;
		}
	}
	#endregion

	#region "Percentage 0,1"

	/// <summary>
	/// Percentage input in tenths of a percent. For example, under this label a raw 455 reads as
	/// 45.5 %.
	/// </summary>
	public class ClsBFPercentage_0_1 : aClsBFAI
	{
		public override string FunctionName => "Percentage (0.1 %)";
		public override string SpecialUnit => "Pct - 0.1%";

		protected internal override eTextTypes TextType => eTextTypes.PERCT;

		/// <summary>
		/// This shares the "Percentage" image with the whole-percent and hundredth-percent classes.
		/// </summary>
		internal ClsBFPercentage_0_1(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_1;
		}
	
		internal ClsBFPercentage_0_1(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_1;
		}
	
		public ClsBFPercentage_0_1(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_1;
		}
	
		public ClsBFPercentage_0_1(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_1;
		}
	}
	#endregion

	#region "Percentage 0,01"

	/// <summary>
	/// Percentage input in hundredths of a percent. For example, under this label a raw 455 reads
	/// as 4.55 %.
	/// </summary>
	public class ClsBFPercentage_0_01 : aClsBFAI
	{
		public override string FunctionName => "Percentage (0.01 %)";
		public override string SpecialUnit => "Pct - 0.01 %";
		protected internal override eTextTypes TextType => eTextTypes.PERCT;

		/// <summary>
		/// The overloads follow the same pattern and write Percentage_0_01.
		/// </summary>
		internal ClsBFPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_01;
		}
	
		internal ClsBFPercentage_0_01(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_01;
		}
	
		public ClsBFPercentage_0_01(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_01;
		}
	
		public ClsBFPercentage_0_01(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Percentage";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_0_01;
		}
	}
	#endregion

	#region "Percentage OSCI"

	/// <summary>
	/// This returns the same "Pct - %" label and PERCT text type as ClsBFPercentage. Only its
	/// FunctionName, its "Osci" image key and its "Input Type" value differ.
	/// </summary>
	public class ClsBFPercentageOSCI : aClsBFAI
	{
		public override string FunctionName => "Percentage OSCI";
		public override string SpecialUnit => "Pct - %";

		protected internal override eTextTypes TextType => eTextTypes.PERCT;

		internal ClsBFPercentageOSCI(XmlNode node, aClsMk5Source mk5Src, string ioName, ClsTexts<ClsText> texts) : base(node, mk5Src, ioName, texts)
		{
			// This is the only percentage class with its own image key rather than "Percentage".
			ImageKey = SelectedImageKey = "Osci";
			// Percentage_OSCI is the only thing in the dataset that marks this input apart from a
			// whole-percent input.
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_OSCI;
		}
	
		internal ClsBFPercentageOSCI(XmlNode node, aClsMk5Source mk5Src, string ioName, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(node, mk5Src, ioName, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Osci";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_OSCI;
		}
	
		public ClsBFPercentageOSCI(aClsMk5Source mk5Src, ClsTexts<ClsText> texts) : base(mk5Src, texts)
		{
			ImageKey = SelectedImageKey = "Osci";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_OSCI;
		}
	
		public ClsBFPercentageOSCI(aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) : base(mk5Src, resMem, freeCSIs)
		{
			ImageKey = SelectedImageKey = "Osci";
			Dataset["Input Type", true].Value = AnalogInputTypes.Percentage_OSCI;
		}
	}
	#endregion
}
