/*
 * Lets the user pick a text resource block from a fixed set of group radio buttons, then a text
 * type from a list built for that block. Choosing a group calls Rebuild, which asks
 * aClsTextResources for the block's text types and fills the right-hand panel with one unchecked
 * radio button per type. It then raises Sel_Changed with an empty type. Clicking a type raises
 * Sel_Changed with the block and the type's name, and the Load event does the first rebuild.
 */
namespace Modi5
{
    using telvedor;
    using telvedor.PF.Mk5_Source;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class UcSelectTextBlockAndType : UserControl
    {
        /// <summary>
        /// True only between clearing and refilling the type list; Rebuild returns at once while it
        /// is set.
        /// </summary>
        private bool rebuilding;
        private IContainer components;
        private FlowLayoutPanel flowTextType;
        private RadioButton rbAnIn;
        private RadioButton rbCalcIn;
        private RadioButton rbAnOut;
        private RadioButton rbDigIn;
        private RadioButton rbDigOut;
        private RadioButton rbDigState;
        private RadioButton rbAnPSS;
        private RadioButton rbDigPSS;
        private Panel panel1;
        private PictureBox pictureBox1;
        public ImageList ilTreeView;
        private RadioButton rbSPM;
        private RadioButton rbStepperMotors;
        /// <summary>
        /// Holds the type buttons shown in flowTextType, in the order GetTextTypes returned them;
        /// Rebuild assigns a fresh list instead of clearing this one.
        /// </summary>
        private List<RadioButton> textTypesRadioButtons = new List<RadioButton>();

        /// <summary>
        /// The group buttons share panel1, so at most one is checked; the getter tests them in a
        /// fixed order and returns the block of the first checked one.
        /// </summary>
        public eTextResBlock CurrentTextResourceBlock
        {
            get
            {
                if (rbAnIn.Checked) return eTextResBlock.AnInTexts;
                if (rbAnOut.Checked) return eTextResBlock.AnOutTexts;
                if (rbCalcIn.Checked) return eTextResBlock.CalcAnInTexts;
                if (rbDigIn.Checked) return eTextResBlock.DigInTexts;
                if (rbDigOut.Checked) return eTextResBlock.DigOutTexts;
                if (rbDigState.Checked) return eTextResBlock.DigStateTexts;
                if (rbAnPSS.Checked) return eTextResBlock.AnCsiTexts;
                if (rbDigPSS.Checked) return eTextResBlock.DigCsiTexts;
                if (rbSPM.Checked) return eTextResBlock.SpmTexts;
                if (rbStepperMotors.Checked) return eTextResBlock.StepperMotorTexts;
                // The designer starts with rbAnIn checked, so this only throws if every group is
                // unchecked.
                throw new Exception("No Text Type selected");
            }
            set
            {
                switch (value)
                {
                    case eTextResBlock.AnInTexts: rbAnIn.Checked = true; break;
                    case eTextResBlock.AnOutTexts: rbAnOut.Checked = true; break;
                    case eTextResBlock.CalcAnInTexts: rbCalcIn.Checked = true; break;
                    case eTextResBlock.DigInTexts: rbDigIn.Checked = true; break;
                    case eTextResBlock.DigOutTexts: rbDigOut.Checked = true; break;
                    case eTextResBlock.DigStateTexts: rbDigState.Checked = true; break;
                    case eTextResBlock.AnCsiTexts: rbAnPSS.Checked = true; break;
                    case eTextResBlock.DigCsiTexts: rbDigPSS.Checked = true; break;
                    case eTextResBlock.SpmTexts: rbSPM.Checked = true; break;
                    case eTextResBlock.StepperMotorTexts: rbStepperMotors.Checked = true; break;
                    default: throw new Exception("Unknown Text Type not supported");
                }
                // The Click-wired group buttons (digital out/state, analog/digital PSS) do not
                // react to setting Checked. Re-selecting the current group raises no
                // CheckedChanged either. This call covers both cases. CheckedChanged-wired buttons
                // rebuild here a second time and also raise Sel_Changed.
                Rebuild();
            }
        }

        /// <summary>
        /// Returns the Text of the checked type button, which is the eTextTypes member name set in
        /// Rebuild.
        /// </summary>
        public string CurrentTextType
        {
            get
            {
                foreach (RadioButton rb in textTypesRadioButtons)
                    if (rb.Checked)
                        return rb.Text;
                // Null right after a rebuild, because the new buttons start unchecked.
                return null;
            }
        }

        public event delSelChanged Sel_Changed;

        /// <summary>
        /// texttype is an eTextTypes member name from a type button, or string.Empty right after a
        /// group change.
        /// </summary>
        public delegate void delSelChanged(eTextResBlock textresourceblock, string texttype);

        public UcSelectTextBlockAndType()
        {
            this.InitializeComponent();
        }

        private void Rebuild()
        {
            // Skips a nested call while the list is being replaced.
            if (rebuilding) return;
            // The block is read before the old list is cleared. If no group is checked, this
            // throws and the current list stays as it was.
            List<eTextTypes> textTypes = aClsTextResources.GetTextTypes(CurrentTextResourceBlock);
            rebuilding = true;
            this.flowTextType.Controls.Clear();
            textTypesRadioButtons = new List<RadioButton>();
            foreach (eTextTypes textType in textTypes)
            {
                // The enum member name stored in Text is what CurrentTextType and Sel_Changed hand
                // back to the host.
                RadioButton rb = new RadioButton()
                {
                    Text = textType.ToString(),
                    Padding = new Padding(0),
                    Margin = new Padding(10, 0, 10, 0)
                };
                // Wired to Click, so a type button being unchecked by the next pick raises
                // nothing.
                rb.Click += new EventHandler(this.rbTextType_Click);
                textTypesRadioButtons.Add(rb);
                this.flowTextType.Controls.Add(rb);
                // Puts each text type on its own line.
                this.flowTextType.SetFlowBreak(rb, true);
            }
            rebuilding = false;
        }

        /// <summary>
        /// Example: Mk5 with TRF_00 hides rbSPM, Mk5 with TRF_03 or later shows it, Mk5s shows it
        /// from TRF_00 on, and any other controller type hides it.
        /// </summary>
        public void SetSPMVisibility(eTextResFormat textResourceFormat, eControllerType controllerType)
        {
            // Relies on the numeric order of eTextResFormat values.
            rbSPM.Visible = (controllerType == eControllerType.Mk5 && textResourceFormat >= eTextResFormat.TRF_03)
                         || (controllerType == eControllerType.Mk5s && textResourceFormat >= eTextResFormat.TRF_00);
        }

        /// <summary>
        /// The block is read at call time, so the event reports whichever group is checked when the
        /// click arrives; nothing happens when no handler is attached.
        /// </summary>
        private void RadioButtonClicked(string text)
        {
            if (Sel_Changed != null)
                this.Sel_Changed(CurrentTextResourceBlock, text);
        }

        /// <summary>
        /// Only a button that ends up selected reports its text.
        /// </summary>
        private void rbTextType_Click(object sender, EventArgs e)
        {
            if (sender is RadioButton rb && rb.Checked)
                RadioButtonClicked(rb.Text);
        }

        private void rb_Click(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the button being unchecked and the one being checked.
            // Testing Checked makes only the newly selected group act.
            if (sender is RadioButton rb && rb.Checked)
            {
                Rebuild();
                // The rebuilt list starts with nothing checked, so the host gets an empty text
                // type until one is picked.
                RadioButtonClicked(string.Empty);
            }
        }

        private void UcSelectTextBlockAndType_Load(object sender, EventArgs e)
        {
            // Fills the list for the group checked at design time.
            Rebuild();
        }

        /// <summary>
        /// ilTreeView was created with components, so disposing components releases the image list;
        /// base.Dispose handles the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the ten group buttons in panel1 and the type list on the right. rbAnIn is checked
        /// before its CheckedChanged handler is attached, so no rebuild runs here. Six group
        /// buttons (analog in, calculated in, analog out, digital in, SPM, stepper motors) use
        /// CheckedChanged, and four (digital out, digital state, analog PSS, digital PSS) use
        /// Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UcSelectTextBlockAndType));
            this.flowTextType = new FlowLayoutPanel();
            this.rbAnIn = new RadioButton();
            this.ilTreeView = new ImageList(this.components);
            this.rbCalcIn = new RadioButton();
            this.rbAnOut = new RadioButton();
            this.rbDigIn = new RadioButton();
            this.rbDigOut = new RadioButton();
            this.rbDigState = new RadioButton();
            this.rbAnPSS = new RadioButton();
            this.rbDigPSS = new RadioButton();
            this.panel1 = new Panel();
            this.rbStepperMotors = new RadioButton();
            this.rbSPM = new RadioButton();
            this.pictureBox1 = new PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // flowTextType
            // 
            this.flowTextType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowTextType.AutoScroll = true;
            this.flowTextType.BorderStyle = BorderStyle.FixedSingle;
            this.flowTextType.Location = new Point(192, 3);
            this.flowTextType.Name = "flowTextType";
            this.flowTextType.Size = new Size(261, 256);
            this.flowTextType.TabIndex = 1;
            // 
            // rbAnIn
            // 
            this.rbAnIn.Anchor = AnchorStyles.Left;
            this.rbAnIn.AutoSize = true;
            this.rbAnIn.Checked = true;
            this.rbAnIn.ImageList = this.ilTreeView;
            this.rbAnIn.Location = new Point(29, 6);
            this.rbAnIn.Name = "rbAnIn";
            this.rbAnIn.Size = new Size(70, 17);
            this.rbAnIn.TabIndex = 1;
            this.rbAnIn.TabStop = true;
            this.rbAnIn.Text = "Analog In";
            this.rbAnIn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbAnIn.UseVisualStyleBackColor = true;
            this.rbAnIn.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // ilTreeView
            // 
            this.ilTreeView.ImageStream = ((ImageListStreamer)(resources.GetObject("ilTreeView.ImageStream")));
            this.ilTreeView.TransparentColor = Color.White;
            this.ilTreeView.Images.SetKeyName(0, "Node");
            this.ilTreeView.Images.SetKeyName(1, "Calculated Input");
            this.ilTreeView.Images.SetKeyName(2, "Digital Input");
            this.ilTreeView.Images.SetKeyName(3, "10A Digital Output");
            this.ilTreeView.Images.SetKeyName(4, "16A Digital Output");
            this.ilTreeView.Images.SetKeyName(5, "PT100/1000 Input");
            this.ilTreeView.Images.SetKeyName(6, "PT1000 Input");
            this.ilTreeView.Images.SetKeyName(7, "Pressure");
            this.ilTreeView.Images.SetKeyName(8, "Pressure+ Input");
            this.ilTreeView.Images.SetKeyName(9, "Osci");
            this.ilTreeView.Images.SetKeyName(10, "Level");
            this.ilTreeView.Images.SetKeyName(11, "conductivity");
            this.ilTreeView.Images.SetKeyName(12, "Vibration");
            this.ilTreeView.Images.SetKeyName(13, "Concentration");
            this.ilTreeView.Images.SetKeyName(14, "Current");
            this.ilTreeView.Images.SetKeyName(15, "Flow");
            this.ilTreeView.Images.SetKeyName(16, "Percentage");
            this.ilTreeView.Images.SetKeyName(17, "Speed");
            this.ilTreeView.Images.SetKeyName(18, "SPM");
            this.ilTreeView.Images.SetKeyName(19, "Protection");
            this.ilTreeView.Images.SetKeyName(20, "Service");
            this.ilTreeView.Images.SetKeyName(21, "Start Check");
            this.ilTreeView.Images.SetKeyName(22, "Transmitter Output");
            this.ilTreeView.Images.SetKeyName(23, "Transmitter Input");
            // 
            // rbCalcIn
            // 
            this.rbCalcIn.Anchor = AnchorStyles.Left;
            this.rbCalcIn.AutoSize = true;
            this.rbCalcIn.ImageKey = "(none)";
            this.rbCalcIn.ImageList = this.ilTreeView;
            this.rbCalcIn.Location = new Point(29, 29);
            this.rbCalcIn.Name = "rbCalcIn";
            this.rbCalcIn.Size = new Size(87, 17);
            this.rbCalcIn.TabIndex = 1;
            this.rbCalcIn.Text = "Calculated In";
            this.rbCalcIn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbCalcIn.UseVisualStyleBackColor = true;
            this.rbCalcIn.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // rbAnOut
            // 
            this.rbAnOut.Anchor = AnchorStyles.Left;
            this.rbAnOut.AutoSize = true;
            this.rbAnOut.ImageList = this.ilTreeView;
            this.rbAnOut.Location = new Point(29, 75);
            this.rbAnOut.Name = "rbAnOut";
            this.rbAnOut.Size = new Size(93, 17);
            this.rbAnOut.TabIndex = 2;
            this.rbAnOut.Text = "Analog Output";
            this.rbAnOut.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbAnOut.UseVisualStyleBackColor = true;
            this.rbAnOut.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // rbDigIn
            // 
            this.rbDigIn.Anchor = AnchorStyles.Left;
            this.rbDigIn.AutoSize = true;
            this.rbDigIn.ImageList = this.ilTreeView;
            this.rbDigIn.Location = new Point(29, 130);
            this.rbDigIn.Name = "rbDigIn";
            this.rbDigIn.Size = new Size(81, 17);
            this.rbDigIn.TabIndex = 3;
            this.rbDigIn.Text = "Digital Input";
            this.rbDigIn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbDigIn.UseVisualStyleBackColor = true;
            this.rbDigIn.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // rbDigOut
            // 
            this.rbDigOut.Anchor = AnchorStyles.Left;
            this.rbDigOut.AutoSize = true;
            this.rbDigOut.ImageList = this.ilTreeView;
            this.rbDigOut.Location = new Point(29, 153);
            this.rbDigOut.Name = "rbDigOut";
            this.rbDigOut.Size = new Size(89, 17);
            this.rbDigOut.TabIndex = 4;
            this.rbDigOut.Text = "Digital Output";
            this.rbDigOut.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbDigOut.UseVisualStyleBackColor = true;
            this.rbDigOut.Click += new EventHandler(this.rb_Click);
            // 
            // rbDigState
            // 
            this.rbDigState.Anchor = AnchorStyles.Left;
            this.rbDigState.AutoSize = true;
            this.rbDigState.ImageList = this.ilTreeView;
            this.rbDigState.Location = new Point(29, 176);
            this.rbDigState.Name = "rbDigState";
            this.rbDigState.Size = new Size(82, 17);
            this.rbDigState.TabIndex = 5;
            this.rbDigState.Text = "Digital State";
            this.rbDigState.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbDigState.UseVisualStyleBackColor = true;
            this.rbDigState.Click += new EventHandler(this.rb_Click);
            // 
            // rbAnPSS
            // 
            this.rbAnPSS.Anchor = AnchorStyles.Left;
            this.rbAnPSS.AutoSize = true;
            this.rbAnPSS.ImageList = this.ilTreeView;
            this.rbAnPSS.Location = new Point(29, 210);
            this.rbAnPSS.Name = "rbAnPSS";
            this.rbAnPSS.Size = new Size(82, 17);
            this.rbAnPSS.TabIndex = 6;
            this.rbAnPSS.Text = "Analog PSS";
            this.rbAnPSS.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbAnPSS.UseVisualStyleBackColor = true;
            this.rbAnPSS.Click += new EventHandler(this.rb_Click);
            // 
            // rbDigPSS
            // 
            this.rbDigPSS.Anchor = AnchorStyles.Left;
            this.rbDigPSS.AutoSize = true;
            this.rbDigPSS.ImageList = this.ilTreeView;
            this.rbDigPSS.Location = new Point(29, 233);
            this.rbDigPSS.Name = "rbDigPSS";
            this.rbDigPSS.Size = new Size(78, 17);
            this.rbDigPSS.TabIndex = 7;
            this.rbDigPSS.Text = "Digital PSS";
            this.rbDigPSS.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbDigPSS.UseVisualStyleBackColor = true;
            this.rbDigPSS.Click += new EventHandler(this.rb_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.rbStepperMotors);
            this.panel1.Controls.Add(this.rbDigPSS);
            this.panel1.Controls.Add(this.rbAnPSS);
            this.panel1.Controls.Add(this.rbDigState);
            this.panel1.Controls.Add(this.rbDigOut);
            this.panel1.Controls.Add(this.rbDigIn);
            this.panel1.Controls.Add(this.rbSPM);
            this.panel1.Controls.Add(this.rbAnOut);
            this.panel1.Controls.Add(this.rbCalcIn);
            this.panel1.Controls.Add(this.rbAnIn);
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(161, 256);
            this.panel1.TabIndex = 0;
            // 
            // rbStepperMotors
            // 
            this.rbStepperMotors.AutoSize = true;
            this.rbStepperMotors.Location = new Point(29, 98);
            this.rbStepperMotors.Name = "rbStepperMotors";
            this.rbStepperMotors.Size = new Size(97, 17);
            this.rbStepperMotors.TabIndex = 8;
            this.rbStepperMotors.Text = "Stepper Motors";
            this.rbStepperMotors.UseVisualStyleBackColor = true;
            this.rbStepperMotors.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // rbSPM
            // 
            this.rbSPM.Anchor = AnchorStyles.Left;
            this.rbSPM.AutoSize = true;
            this.rbSPM.Location = new Point(29, 52);
            this.rbSPM.Name = "rbSPM";
            this.rbSPM.Size = new Size(75, 17);
            this.rbSPM.TabIndex = 2;
            this.rbSPM.Text = "SPM Input";
            this.rbSPM.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbSPM.UseVisualStyleBackColor = true;
            this.rbSPM.CheckedChanged += new EventHandler(this.rb_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Left;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(170, 118);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // UcSelectTextBlockAndType
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowTextType);
            this.Name = "UcSelectTextBlockAndType";
            this.Size = new Size(456, 262);
            this.Load += new EventHandler(this.UcSelectTextBlockAndType_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
