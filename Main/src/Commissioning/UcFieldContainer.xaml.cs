/*
 * Finds one parameter field in a source's function datasets and hosts an editor control for it
 * inside this WPF user control. InitiateFieldControl calls GetField, which reads the dependency
 * properties below to choose a dataset and then a parameter inside it. When nothing is found, the
 * control shows the problem text instead of an editor. On success it relays the field's
 * ValueChanged through this control's own event and shows the control built by the factory. The
 * properties must be set before InitiateFieldControl runs, because GetField reads them only then.
 */
using telvedor;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Main.Commissioning
{
    public partial class UcFieldContainer : UserControl
    {
        /// <summary>
        /// Holds hex text, not decimal: the default "2000" parses to 0x2000, which is 8192.
        /// </summary>
        public static DependencyProperty SdoIndexProperty = DependencyProperty.Register("SdoIndex", typeof(string), typeof(UcFieldContainer), new UIPropertyMetadata("2000"));
        public string SdoIndex
        {
            get => (string)GetValue(SdoIndexProperty);
            set => SetValue(SdoIndexProperty, value);
        }
        /// <summary>
        /// When false, SdoIndexOffset is ignored and the parsed SdoIndex is matched on its own.
        /// </summary>
        public static DependencyProperty SdoIndexHasOffsetProperty = DependencyProperty.Register("SdoIndexHasOffset", typeof(bool), typeof(UcFieldContainer), new UIPropertyMetadata(true));
        public bool SdoIndexHasOffset
        {
            get => (bool)GetValue(SdoIndexHasOffsetProperty);
            set => SetValue(SdoIndexHasOffsetProperty, value);
        }
        public static DependencyProperty SdoIndexOffsetProperty = DependencyProperty.Register("SdoIndexOffset", typeof(ushort), typeof(UcFieldContainer), new UIPropertyMetadata((ushort)0));
        public ushort SdoIndexOffset
        {
            get => (ushort)GetValue(SdoIndexOffsetProperty);
            set => SetValue(SdoIndexOffsetProperty, value);
        }
        public static DependencyProperty ParamNameProperty = DependencyProperty.Register("ParamName", typeof(string), typeof(UcFieldContainer), new UIPropertyMetadata(""));
        public string ParamName
        {
            get => (string)GetValue(ParamNameProperty);
            set => SetValue(ParamNameProperty, value);
        }
        public static DependencyProperty AltParamNameProperty = DependencyProperty.Register("AltParamName", typeof(string), typeof(UcFieldContainer), new UIPropertyMetadata(""));
        public string AltParamName
        {
            get => (string)GetValue(AltParamNameProperty);
            set => SetValue(AltParamNameProperty, value);
        }
        public static DependencyProperty ShowUnitProperty = DependencyProperty.Register("ShowUnit", typeof(bool), typeof(UcFieldContainer), new UIPropertyMetadata(true));
        public bool ShowUnit
        {
            get => (bool)GetValue(ShowUnitProperty);
            set => SetValue(ShowUnitProperty, value);
        }
        public static DependencyProperty NonOrigParamProperty = DependencyProperty.Register("NonOrigParam", typeof(bool), typeof(UcFieldContainer), new UIPropertyMetadata(false));
        public bool NonOrigParam
        {
            get => (bool)GetValue(NonOrigParamProperty);
            set => SetValue(NonOrigParamProperty, value);
        }
        /// <summary>
        /// A value above zero allows matching on a dataset's "Input Reference" or "Name_MPL" value;
        /// zero turns those two tests off.
        /// </summary>
        public static DependencyProperty MPLProperty = DependencyProperty.Register("MPL", typeof(long), typeof(UcFieldContainer), new UIPropertyMetadata((long)0));
        public long MPL
        {
            get => (long)GetValue(MPLProperty);
            set => SetValue(MPLProperty, value);
        }

        /// <summary>
        /// Stays null when the lookup fails, so callers must check the return value of
        /// InitiateFieldControl before using it.
        /// </summary>
        public IField Field { get; private set; }
        private event EventHandler valueChanged;
        private readonly object eventLock = new object(); public event EventHandler ValueChanged
        {
            // A handler that is already in the invocation list is not added a second time, so one
            // delegate fires once per change; the lock keeps concurrent add and remove calls from
            // racing.
            add { lock (eventLock) { if (valueChanged == null || !valueChanged.GetInvocationList().Contains(value)) { valueChanged += value; } } }
            remove { lock (eventLock) { valueChanged -= value; } }
        }

        public UcFieldContainer()
        {
            InitializeComponent();
        }

        private IField GetField(aClsMk5Source _Mk5Src, out string Problem)
        {
            Problem = null;
            ushort SDOIndex;

            try
            {
                // Base 16 parsing throws on text that is not hex or is above FFFF; the catch turns
                // that into Problem. For example, "2000" with an offset of 3 gives 0x2003.
                SDOIndex = Convert.ToUInt16(SdoIndex, 16);
                if (SdoIndexHasOffset)
                {
                    SDOIndex += SdoIndexOffset;
                }
            }
            catch
            {
                Problem = $"Invalid SDOIndex: '{SdoIndex}'!";
                return null;
            }

            foreach (IFunctionOrBaseFunction func in _Mk5Src.GetAllFunc_BF_HFs())
            {
                // A function may have zero datasets, which are skipped, or one; more than one
                // throws, and InitiateFieldControl's catch reports it in a message box.
                ClsSdo[] allDataSets = func.GetAllDatasets();
                if (allDataSets.Length > 0)
                {
                    if (allDataSets.Length > 1)
                        throw new Exception(func.Path + " contains " + allDataSets.Length + " datasets. Only one is allowed!");

                    // The first function whose dataset passes any of the three tests wins and ends
                    // the search, even if the parameter is missing there. With MPL at 0, only the
                    // index test can match; a computed index of 0 disables that test too.
                    if (((MPL > 0) && allDataSets[0].Contains("Input Reference") && allDataSets[0]["Input Reference", true].Int64Value == MPL) ||
                    ((MPL > 0) && allDataSets[0].Contains("Name_MPL") && allDataSets[0]["Name_MPL", true].Int64Value == MPL) ||
                    ((SDOIndex > 0) && allDataSets[0].IndexPlusOffset == SDOIndex))
                    {
                        // ParamName is tried first; AltParamName is tried only when this returns
                        // null and AltParamName is not empty.
                        IField field = allDataSets[0][ParamName, false];
                        if (field == null)
                        {
                            if (AltParamName != "")
                            {
                                field = allDataSets[0][AltParamName, true];
                                if (field == null)
                                {
                                    //SDO was found, but param was not found in SDO
                                    Problem = NonOrigParam ? "N/A" : $"Params '{ParamName}' and '{AltParamName}' both don't exist!";
                                }
                            }
                            else
                            {
                                //SDO was found, but param was not found in SDO
                                Problem = NonOrigParam ? "N/A" : $"Param '{ParamName}' does not exist!";
                            }
                        }
                        // Returns the field, or null with Problem set, without looking at any
                        // later function.
                        return field;
                    }
                }
            }

            // Reached only when no dataset matched. The message names the MPL when one is set;
            // otherwise it prints the index in lowercase hex without a prefix, so 0x2003 shows as
            // "2003".
            if (MPL > 0)
            {
                Problem = $"MPL {MPL} not found!";
            }
            else
            {
                //SDO was not found
                Problem = "SDO " + Convert.ToString(SDOIndex, 16) + " not found!";
            }
            return null;
        }

        public bool InitiateFieldControl(aClsMk5Source _Mk5Src, IFieldControlFactory Factory, telvedor.PF.Mk5_Source.aClsResMem _ResMem, System.Collections.Generic.List<telvedor.sql.ClsFreeCSI> _FreeCSIs)
        {
            try
            {
                string Problem;
                Field = GetField(_Mk5Src, out Problem);

                if (Field == null)
                {
                    VerticalContentAlignment = VerticalAlignment.Center;
                    Content = new TextBlock()
                    {
                        Text = Problem,
                        Foreground = NonOrigParam ? Brushes.Black : Brushes.Red
                    };

                    return false;
                }

                // Forwards the field's changes to this control's subscribers. The lambda reads
                // valueChanged each time it fires, so handlers added after this call are still
                // reached.
                Field.ValueChanged += (object a, EventArgs b) =>
                {
                    if (valueChanged != null) { valueChanged(a, b); }
                };

                // The factory may return null for a field type it cannot handle, which is reported
                // in red below.
                object ctrl = Factory.CreateControl(Field, ShowUnit, _ResMem, _FreeCSIs);
                if (ctrl == null)
                {
                    Content = new TextBlock()
                    {
                        // ReSharper disable once AssignNullToNotNullAttribute
                        Text = Field.GetType()?.ToString() + " uc not created",
                        Foreground = Brushes.Red
                    };
                    return false;
                }

                Content = ctrl;
                // Clears the Tomato background left by an earlier exception in this method.
                Background = Brushes.Transparent;

                return true;
            }
            catch (Exception ex) { Background = Brushes.Tomato; System.Windows.MessageBox.Show(ex.Message); }

            return false;
        }
    }
}
