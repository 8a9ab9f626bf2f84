/*
 * A tool window that searches a loaded mk5Src model for base functions, functions, datasets,
 * parameters and parameter values whose text contains the typed string, ignoring case. The Find
 * button, Enter in the text box, a pause in typing and any checkbox change all call Find. Find
 * clears the list box, combines the results of each checked category and adds them. The list box
 * is owner-drawn and colours each entry by its runtime type. Selecting an entry hands it to the
 * editor through TryToSelect.
 */
using telvedor;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Modi5
{
    /// <summary>Find function groups and basic functions</summary>
    public class FrmFamSearch : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mk5Src">mk5Src</param>
        /// <param name="mk5SrcEditor">Editor for the mk5Src</param>
        public FrmFamSearch(aClsMk5Source mk5Src, UcControllerEditor mk5SrcEditor)
        {
            this.InitializeComponent();
            this.mk5Src = mk5Src;
            this.mk5SrcEditor = mk5SrcEditor;
            // The designer leaves the text empty and checks every box, so this first search lists
            // every item of every category, because an empty string is found at index 0 of any
            // string.
            this.Find();
        }
        
        /// <summary>
        /// Every search queries this model; it is assigned before the first Find runs.
        /// </summary>
        private aClsMk5Source mk5Src;
        /// <summary>
        /// Receives each item the user selects in the result list.
        /// </summary>
        private UcControllerEditor mk5SrcEditor;
        private IContainer components;
        private TextBox textBox1;
        private Button btnFind;
        private CheckBox chkBF;
        private CheckBox chkFunctions;
        private CheckBox chkDatasets;
        private CheckBox chkParameters;
        private ListBox lbFound;
        private CheckBox chkParametervalues;
        private ToolTip toolTip1;

        #region Find
        
        private void btnFind_Click(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void chkBF_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void chkFunctions_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void chkDatasets_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void chkParameters_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void chkParametervalues_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Find();
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Find();
                // Marking the key handled stops the text box from processing Enter any further
                // once the search has run.
                e.Handled = true;
            }            
        }

        /// <summary>
        /// Debounces typing: the text length is captured, the handler waits 200 ms without blocking
        /// the UI thread, and it searches only if the length is unchanged. For example, typing "ab"
        /// quickly gives one handler that captured 1 but sees 2 and skips, and a second handler
        /// that captured 2, still sees 2 and runs Find. Only the length is compared, so replacing
        /// one character within the window still triggers a search.
        /// </summary>
        private async void textBox1_TextChanged(object sender, System.EventArgs e)
        {
            var length = this.textBox1.Text.Length;
            await System.Threading.Tasks.Task.Delay(200);
            if (length == this.textBox1.Text.Length)
            {
                this.Find();
            } 
        }

        private void lbFound_DrawItem(object sender, DrawItemEventArgs e)
        {
            // draw only if at least one item
            if (e.Index < 0)
            {
                // The list box asks to draw index -1 when it has no items, and indexing Items with
                // it would throw.
                return;
            }
            
            // set background
            switch (e.State)
            {
                case (DrawItemState.Focus):
                    e.Graphics.FillRectangle (System.Drawing.Brushes.Wheat, e.Bounds);
                    break;
                
                case (DrawItemState.HotLight):
                    e.Graphics.FillRectangle (System.Drawing.Brushes.Wheat, e.Bounds);
                    break;
                
                case (DrawItemState.Selected):
                    e.Graphics.FillRectangle (System.Drawing.Brushes.Wheat, e.Bounds);
                    break;
                
                default:
                    // empty is ok
                    break;
            }

            // get item
            // which kind of item to select
            var item = this.lbFound.Items[e.Index];
            var origin = new System.Drawing.Point(e.Bounds.X, e.Bounds.Y);
            // The type tests run in order, and the first match draws and returns. An object that
            // passes several tests is drawn only in the style of the earliest one.
            if (item is aClsBaseFunction baseFunction)
            {
                e.Graphics.DrawString(baseFunction.Text, e.Font, System.Drawing.Brushes.Blue, origin);
                return;
            }
            
            if (item is aClsFuncPSS diagnosticFamily)
            {
                // The parent's text and an arrow are drawn in blue. The item's own text starts
                // where the measured prefix ends, with the float width rounded by Convert.ToInt32.
                // For example, X 0 and a width of 57.6 place the text at 58.
                var prefix = diagnosticFamily.Parent.Text + " --> ";
                e.Graphics.DrawString(prefix, e.Font, System.Drawing.Brushes.Blue, origin);
                var location = new System.Drawing.Point(System.Convert.ToInt32(e.Bounds.X + e.Graphics.MeasureString(prefix, e.Font).Width), e.Bounds.Y);
                e.Graphics.DrawString(diagnosticFamily.Text, e.Font, System.Drawing.Brushes.BlueViolet, location);
                return;
            }

            if (item is aClsFunction diagnosticFunction)
            {
                e.Graphics.DrawString(diagnosticFunction.Text, e.Font, System.Drawing.Brushes.BlueViolet, origin);
                return;
            }

            if (item is ClsSdo dataset)
            {
                // Datasets are shown the same way, with their owning function as the prefix and
                // the dataset text in black.
                var prefix = dataset.ParentFunction.Text + " --> ";
                e.Graphics.DrawString(prefix, e.Font, System.Drawing.Brushes.Blue, origin);
                var location = new System.Drawing.Point(System.Convert.ToInt32(e.Bounds.X + e.Graphics.MeasureString(prefix, e.Font).Width), e.Bounds.Y);
                e.Graphics.DrawString(dataset.Text, e.Font, System.Drawing.Brushes.Black, location);
                return;
            }
            
            // default behaviour
            e.Graphics.DrawString(string.Format("### Unkown kind of object ### : {0}", item), e.Font, System.Drawing.Brushes.Red, origin);
        }

        private void lbFound_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.lbFound.SelectedIndex < 0)
            {
                return;
            }

            // The editor receives the raw list item, whatever its type. Refresh and Update repaint
            // the list at once so the selection highlight matches the new state.
            this.mk5SrcEditor.TryToSelect(this.lbFound.SelectedItem);
            this.lbFound.Refresh();
            this.lbFound.Update();
        }

        /// <summary>
        /// Clears result. Finds items and refills result
        /// </summary>
        private void Find()
        {
            // The list is emptied before searching, so unchecking every box leaves it blank.
            this.lbFound.Items.Clear();

            // Union drops duplicates using default equality. A dataset found by both the dataset
            // search and the parameter search is therefore listed once, at its first position.
            var found = System.Linq.Enumerable.Empty<object>();
            if (this.chkBF.Checked)
            {
                // add all found basic functions:
                found = found.Union(this.FindInBaseFunctions(this.textBox1.Text));
            }

            if (this.chkFunctions.Checked)
            {
                // add all found functions:
                found = found.Union(this.FindInFunctions(this.textBox1.Text));
            }

            if (this.chkDatasets.Checked)
            {
                // add all datasets (only the ones with matching names)
                found = found.Union(this.FindInDataSets(this.textBox1.Text));
            }

            if (this.chkParameters.Checked)
            {
                // add all found parameters
                found = found.Union(this.FindInParameters(this.textBox1.Text));
            }

            if (this.chkParametervalues.Checked)
            {
                // add all found parameter values
                found = found.Union(this.FindInParameterValues(this.textBox1.Text));
            }

            // The Find methods return deferred queries, so the model is actually searched here,
            // during enumeration. Results appear in checkbox order, and within each category in
            // the order the model yields them.
            foreach (object item in found)
            {
                this.lbFound.Items.Add(item);
            }
        }

        private System.Collections.Generic.IEnumerable<aClsBaseFunction> FindInBaseFunctions(string text)
        {
            // The match is an ordinal, case-insensitive substring test on the display text only.
            var result = from baseFunction in this.mk5Src.Hardware.GetAllBaseFunctions()
                         where baseFunction.Text.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0
                         select baseFunction;
            return result;
        }

        private System.Collections.Generic.IEnumerable<IFunctionOrBaseFunction> FindInFunctions(string text)
        {
            // The negated OR lets a function through only if it is none of the three excluded
            // collection types and its text contains the search string. Those types are dropped
            // whatever their text.
            var result = from function in this.mk5Src.GetAllFunctions()
                         where !(function is ClsCounters
                               || function is ClsServicePlans
                               || function is ClsFuncIDatas
                               || function.Text.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) < 0)
                         select function;
            return result;
        }

        private System.Collections.Generic.IEnumerable<ClsSdo> FindInDataSets(string text)
        {
            // Walks the datasets of every collection returned by GetAllFunc_BF_HFs and skips the
            // three excluded dataset kinds. A dataset matches on its own text, its definition's
            // name or its definition's index string.
            var result = from function in this.mk5Src.GetAllFunc_BF_HFs()
                         from dataset in function.GetAllDatasets()
                         where
                         !(dataset is ClsSdoCounter 
                         || dataset is ClsSdoIData 
                         || dataset is ClsSdoServicePlan)
                         &&
                         (dataset.Text.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0
                         || dataset.SdoDef.Name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0
                         || dataset.SdoDef.IndexAsString.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                         select dataset;
            return result;
        }

        private System.Collections.Generic.IEnumerable<ClsSdo> FindInParameters(string text)
        {
            // Matching happens on fields, but the owning dataset is what gets returned. Any stops
            // at the first matching field. Visual and ParamInfo are null-checked before their
            // names are read, while field.Name is read directly.
            var result = from function in this.mk5Src.GetAllFunc_BF_HFs()
                        from dataset in function.GetAllDatasets()
                        where
                        !(dataset is ClsSdoCounter
                        || dataset is ClsSdoIData
                        || dataset is ClsSdoServicePlan)
                        &&
                        dataset.GetFields().Values.Any(field =>
                           (field.Name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        || (field.Visual != null && field.Visual.Name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        || (field.ParamInfo != null && field.ParamInfo.Name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0))
                        select dataset;

            return result;
        }

        private System.Collections.Generic.IEnumerable<ClsSdo> FindInParameterValues(string text)
        {
            // Calls GetDispText on every field's Visual in every searched dataset, which is the
            // slow path the checkbox tooltip warns about. Fields without a Visual never match.
            var result = from function in this.mk5Src.GetAllFunc_BF_HFs()
                         from dataset in function.GetAllDatasets()
                         where
                         !(dataset is ClsSdoCounter
                         || dataset is ClsSdoIData
                         || dataset is ClsSdoServicePlan)
                         &&
                         dataset.GetFields().Values.Any(
                             field =>
                           field.Visual != null && field.Visual.GetDispText().IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                         select dataset;
            return result;
        }
        #endregion
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it here releases the tooltip with the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFamSearch));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.chkBF = new System.Windows.Forms.CheckBox();
            this.chkFunctions = new System.Windows.Forms.CheckBox();
            this.chkDatasets = new System.Windows.Forms.CheckBox();
            this.chkParameters = new System.Windows.Forms.CheckBox();
            this.lbFound = new System.Windows.Forms.ListBox();
            this.chkParametervalues = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(277, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // btnFind
            // 
            this.btnFind.Image = ((System.Drawing.Image)(resources.GetObject("btnFind.Image")));
            this.btnFind.Location = new System.Drawing.Point(295, 12);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(75, 52);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "Find";
            this.btnFind.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // chkBF
            // 
            this.chkBF.AutoSize = true;
            this.chkBF.Checked = true;
            this.chkBF.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBF.Location = new System.Drawing.Point(55, 48);
            this.chkBF.Name = "chkBF";
            this.chkBF.Size = new System.Drawing.Size(93, 17);
            this.chkBF.TabIndex = 2;
            this.chkBF.Text = "Basefunctions";
            this.toolTip1.SetToolTip(this.chkBF, "search for basefunction names");
            this.chkBF.UseVisualStyleBackColor = true;
            this.chkBF.CheckedChanged += new System.EventHandler(this.chkBF_CheckedChanged);
            // 
            // chkFunctions
            // 
            this.chkFunctions.AutoSize = true;
            this.chkFunctions.Checked = true;
            this.chkFunctions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFunctions.Location = new System.Drawing.Point(55, 71);
            this.chkFunctions.Name = "chkFunctions";
            this.chkFunctions.Size = new System.Drawing.Size(72, 17);
            this.chkFunctions.TabIndex = 2;
            this.chkFunctions.Text = "Functions";
            this.toolTip1.SetToolTip(this.chkFunctions, "Search for function names");
            this.chkFunctions.UseVisualStyleBackColor = true;
            this.chkFunctions.CheckedChanged += new System.EventHandler(this.chkFunctions_CheckedChanged);
            // 
            // chkDatasets
            // 
            this.chkDatasets.AutoSize = true;
            this.chkDatasets.Checked = true;
            this.chkDatasets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDatasets.Location = new System.Drawing.Point(55, 94);
            this.chkDatasets.Name = "chkDatasets";
            this.chkDatasets.Size = new System.Drawing.Size(68, 17);
            this.chkDatasets.TabIndex = 2;
            this.chkDatasets.Text = "Datasets";
            this.toolTip1.SetToolTip(this.chkDatasets, "Search for dataset names");
            this.chkDatasets.UseVisualStyleBackColor = true;
            this.chkDatasets.CheckedChanged += new System.EventHandler(this.chkDatasets_CheckedChanged);
            // 
            // chkParameters
            // 
            this.chkParameters.AutoSize = true;
            this.chkParameters.Checked = true;
            this.chkParameters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkParameters.Location = new System.Drawing.Point(55, 117);
            this.chkParameters.Name = "chkParameters";
            this.chkParameters.Size = new System.Drawing.Size(79, 17);
            this.chkParameters.TabIndex = 2;
            this.chkParameters.Text = "Parameters";
            this.toolTip1.SetToolTip(this.chkParameters, "Search for a specific parameter in the datasets");
            this.chkParameters.UseVisualStyleBackColor = true;
            this.chkParameters.CheckedChanged += new System.EventHandler(this.chkParameters_CheckedChanged);
            // 
            // lbFound
            // 
            this.lbFound.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbFound.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbFound.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbFound.FormattingEnabled = true;
            this.lbFound.Location = new System.Drawing.Point(1, 146);
            this.lbFound.Name = "lbFound";
            this.lbFound.Size = new System.Drawing.Size(380, 446);
            this.lbFound.TabIndex = 3;
            this.lbFound.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbFound_DrawItem);
            this.lbFound.SelectedIndexChanged += new System.EventHandler(this.lbFound_SelectedIndexChanged);
            // 
            // chkParametervalues
            // 
            this.chkParametervalues.AutoSize = true;
            this.chkParametervalues.Checked = true;
            this.chkParametervalues.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkParametervalues.Location = new System.Drawing.Point(140, 117);
            this.chkParametervalues.Name = "chkParametervalues";
            this.chkParametervalues.Size = new System.Drawing.Size(105, 17);
            this.chkParametervalues.TabIndex = 4;
            this.chkParametervalues.Text = "Parametervalues";
            this.toolTip1.SetToolTip(this.chkParametervalues, "Search for a specific parameter value in the datasets\r\nThis option can slow down the search");
            this.chkParametervalues.UseVisualStyleBackColor = true;
            this.chkParametervalues.CheckedChanged += new System.EventHandler(this.chkParametervalues_CheckedChanged);
            // 
            // FrmFamSearch
            // 
            this.AcceptButton = this.btnFind;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 593);
            this.Controls.Add(this.chkParametervalues);
            this.Controls.Add(this.chkFunctions);
            this.Controls.Add(this.chkBF);
            this.Controls.Add(this.lbFound);
            this.Controls.Add(this.chkParameters);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.chkDatasets);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFamSearch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
