/*
 * Dialog that loads the texts of one text type from resMem.Tc5 into a grid, one column per
 * language, and imports the ticked rows into resMem by sequence number. Changes in the block/type
 * control or the three-languages box each start RetrieveLanguages with a fresh cancellation token.
 * grid1.AutoRedraw doubles as a busy flag: handlers return early while it is false, so bulk grid
 * edits don't re-enter them. Rows whose sequence already exists in resources are hidden on load
 * and by the search filter.
 */
namespace Modi5;

using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using FlexCell;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

public class FrmTextFromTc5 : Form
{
	private aClsResMem resMem;

	private eTextType textType;

	private eControllerType controllerType;

	/// <summary>
	/// Set only in Shown; until then RetrieveLanguages returns at once, so selection events raised
	/// while the form is being built load nothing.
	/// </summary>
	private bool isFormLoaded;

	private IProgress<string> progressFeedback;

	private CancellationTokenSource? cancellationTokenSource;

	private IContainer? components = null;

	private Button btnCancel;

	private Button btnOK;

	private UcSelectTextBlockAndType ucSelectTextBlockAndType1;

	private Grid grid1;

	private SplitContainer splitContainer1;

	private TextBox tbFind;

	private Label label1;

	private CheckBox chkLoadOnlyFirstThreeLanguages;

	private Label lblProgressFeedBack;

	public FrmTextFromTc5(aClsResMem _ResMem, eTextResBlock _TRB, eTextType _TextType, eControllerType _ControllerType)
	{
		InitializeComponent();
		resMem = _ResMem;
		textType = _TextType;
		controllerType = _ControllerType;

		grid1.Cell(0, (int)Col.Seq).Text = "Seq";
		grid1.Column(0).Visible = false;
		grid1.Column((int)Col.Chk).Width = 22;
		grid1.Column((int)Col.Seq).Width = 60;
		grid1.Column(0).Visible = false;

		// Progress<T> captures the synchronization context of the thread that creates it, here the
		// UI thread, so reports update the label on that thread.
		progressFeedback = new Progress<string>(feedback =>
		{
			lblProgressFeedBack.Text = feedback;
		});
	}

	private void FrmTextFromTc5_Shown(object sender, EventArgs e)
	{
		isFormLoaded = true;
		ucSelectTextBlockAndType1.SetSPMVisibility(resMem.Texts.TRF, controllerType);
	}

	private async void ucSelectTextBlockAndType1_Sel_Changed(eTextResBlock _TRB, string _TextType)
	{
		try
		{
			// Each change replaces the stored source, so btnCancel reaches only the most recent
			// load.
			cancellationTokenSource = new CancellationTokenSource();
			await RetrieveLanguages(_TextType, progressFeedback, cancellationTokenSource.Token);
		}
		catch (OperationCanceledException)
		{
			// Operation was cancelled, do nothing
		}
		finally
		{
			progressFeedback.Report("");
		}
	}

	private async void chkLoadOnlyFirstThreeLanguages_CheckedChanged(object sender, EventArgs e)
	{
		try
		{
			string currentTextType = ucSelectTextBlockAndType1.CurrentTextType;
			cancellationTokenSource = new CancellationTokenSource();
			await RetrieveLanguages(currentTextType, progressFeedback, cancellationTokenSource.Token);
		}
		catch (OperationCanceledException)
		{
		}
		finally
		{
			progressFeedback.Report("");
		}
	}

	private void grid1_CellChange(object Sender, Grid.CellChangeEventArgs e)
	{
		// AutoRedraw false means a load or this handler is busy; clearing it here stops the colour
		// changes below from re-entering.
		if (!grid1.AutoRedraw)
			return;
		grid1.AutoRedraw = false;
		var tickedCount = 0;
		for (int iRow = 1; iRow < grid1.Rows; iRow++)
		{
			if (grid1.Cell(iRow, (int)Col.Chk).Text == "1")
			{
				tickedCount = tickedCount + 1;
				grid1.Range(iRow, (int)Col.Chk, iRow, grid1.Cols - 1).BackColor = Color.LightGreen;
			}
			else
			{
				grid1.Range(iRow, (int)Col.Chk, iRow, grid1.Cols - 1).BackColor = SystemColors.ControlLightLight;
			}

		}

		// With any row ticked, Panel1 is disabled so the block, type or language option can't
		// change and rebuild the grid, which would drop the ticks; two ticked rows give "Import 2
		// Texts".
		if (tickedCount > 0)
		{
			btnOK.Text = "Import " + tickedCount.ToString() + " Text" + ((tickedCount > 1) ? "s" : "");
			btnOK.Enabled = true;
			splitContainer1.Panel1.Enabled = false;
		}
		else
		{
			btnOK.Text = "Import Texts";
			btnOK.Enabled = false;
			splitContainer1.Panel1.Enabled = true;
		}

		grid1.AutoRedraw = true;
		grid1.Refresh();
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		var trb = ucSelectTextBlockAndType1.CurrentTextResourceBlock;
		var text_type = ucSelectTextBlockAndType1.CurrentTextType;
		for (int iRow = 1; iRow < grid1.Rows; iRow++)
		{
			if (grid1.Cell(iRow, (int)Col.Chk).Text == "1")
			{
				// Each ticked row is imported by its Seq value; a failing row is reported and the
				// loop moves on, and the dialog still returns OK.
				int seq = Convert.ToInt32(grid1.Cell(iRow, (int)Col.Seq).Text);
				try
				{
					resMem.AddTextModi5(trb, text_type, seq);
				}
				catch (Exception ex)
				{
					MessageBox.Show("Could not add text " + text_type + "_" + seq + "\n\n" + ex.Message);
				}
			}
		}
		DialogResult = DialogResult.OK;
	}

	/// <summary>
	/// Case-insensitive filter over every column: rows with a match that are not already in
	/// resources are bolded and shown, all others hidden.
	/// </summary>
	private void tbFind_TextChanged(object sender, EventArgs e)
	{
		// Before search
		grid1.AutoRedraw = false;
		string findText = tbFind.Text;
		if (tbFind.Text != "")
		{
			bool found = false;
			int iRow;
			// Find cases and show matches:
			for (iRow = 1; iRow < grid1.Rows; iRow++)
			{
				int iCol;
				for (iCol = 0; iCol < grid1.Cols; iCol++)
				{
					if (grid1.Cell(iRow, iCol).Text.ToLower().Contains(findText.ToLower()) && !IsSeqInResources(iRow))
					{
						grid1.Range(iRow, (int)Col.Chk, iRow, grid1.Cols - 1).FontBold = true;
						grid1.Row(iRow).Visible = true;
						found = true;
						break;
					}

					grid1.Range(iRow, (int)Col.Chk, iRow, grid1.Cols - 1).FontBold = false;
					grid1.Row(iRow).Visible = false;
				}

				// DoEvents lets typing continue; a keystroke runs a nested search, after which
				// this outdated pass stops.
				Application.DoEvents();
				if (findText != tbFind.Text) // Cancel the search
				{
					grid1.AutoRedraw = true;
					grid1.Refresh();
					return;
				}
			}

			tbFind.BackColor = found ? Color.Yellow : Color.LightPink;
		}
		else
		{
			// find text is empty, just unbold and show all cases
			tbFind.BackColor = SystemColors.ControlLightLight;
			for (int iRow = 1; iRow < grid1.Rows; iRow++)
			{
				grid1.Range(iRow, (int)Col.Chk, iRow, grid1.Cols - 1).FontBold = false;
				grid1.Row(iRow).Visible = !IsSeqInResources(iRow);
			}
		}

		grid1.AutoRedraw = true;
		grid1.Refresh();
	}

	private bool IsSeqInResources(int iRow)
	{
		return resMem.TextSeqExistsInVarResources((ushort)Convert.ToInt32(grid1.Cell(iRow, (int)Col.Seq).Text));
	}

	/// <summary>
	/// Rebuilds the grid with one column per language after the hidden, Chk and Seq columns, so
	/// three languages give Cols = 6. Each fetch runs on the thread pool and the grid is filled on
	/// the UI thread after the await.
	/// </summary>
	private async Task RetrieveLanguages(string textType, IProgress<string> progressFeedback, CancellationToken cancellationToken)
	{
		// Returns if a load is already running or the form is not yet shown.
		if (!grid1.AutoRedraw || !isFormLoaded)
			return;

		UseWaitCursor = true;
		grid1.AutoRedraw = false;
		IEnumerable<aClsResLang> langsToRetrieve = chkLoadOnlyFirstThreeLanguages.Checked ? resMem.UniqueLanguages.Values.Take(3) : resMem.UniqueLanguages.Values;
		grid1.Rows = 1;
		grid1.Cols = langsToRetrieve.Count() + 3;
		splitContainer1.Panel2Collapsed = true;
		splitContainer1.Enabled = false;
		int col = (int)Col.Lang;
		foreach (aClsResLang resLang in langsToRetrieve)
		{
			cancellationToken.ThrowIfCancellationRequested();
			progressFeedback.Report("Retrieving " + resLang.Language.Name);

			if (resLang.Language.Code == "XX")
			{
				// A language with code XX gets no column; col does not advance, so the next
				// language takes its place.
				grid1.Cols -= 1;
				continue;
			}
			else
			{
				try
				{
					// The form's eTextType field picks the text collection, while the textType
					// string parameter is passed to SoftGetItems.
					var texts = await Task.Run(() => resMem.Tc5.Texts(this.textType).SoftGetItems(textType, resLang.Language), cancellationToken);
					grid1.Rows = Math.Max(grid1.Rows, texts.Length + 1);

					for (int i = 1; i <= texts.Length; i++)
					{
						cancellationToken.ThrowIfCancellationRequested();

						// Row i holds the i-th text of every language; Chk and Seq are rewritten
						// by each language, and rows already in resources are hidden during the
						// first language only.
						grid1.Cell(i, col).Text = texts[i - 1].Text;
						grid1.Cell(i, (int)Col.Chk).Text = "0";
						grid1.Cell(i, (int)Col.Seq).Text = texts[i - 1].Seq.ToString();
						if (col == (int)Col.Lang && resMem.TextSeqExistsInVarResources((ushort)(texts[i - 1].Seq)))
						{
							grid1.Row(i).Visible = false;
						}
					}
					grid1.Column(col).Width = 250;
					grid1.Cell(0, col).Text = resLang.Language.Name;
					col++;
				}
				catch (OperationCanceledException)
				{
				}
				catch (Exception ex)
				{
					// Other failures are shown per language and the loop goes on without advancing
					// col, so the next language fills that column.
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		splitContainer1.Enabled = true;
		splitContainer1.Panel2Collapsed = false;
		if (grid1.Rows > 1)
		{
			grid1.Range(1, (int)Col.Chk, grid1.Rows - 1, (int)Col.Chk).CellType = CellTypeEnum.CheckBox;
			grid1.Range(1, (int)Col.Seq, grid1.Rows - 1, grid1.Cols - 1).Locked = true;
		}
		grid1.AutoRedraw = true;
		grid1.Refresh();
		UseWaitCursor = false;
		btnOK.Text = "Import Texts";
		btnOK.Enabled = false;
		tbFind.Text = tbFind.Text; // To trigger textSearchChange on options change
	}

	/// <summary>
	/// btnCancel also carries DialogResult.Cancel, so the click sets the dialog result as well as
	/// cancelling the load token.
	/// </summary>
	private void btnCancel_Click(object sender, EventArgs e)
	{
		// Cancel the ongoing operation
		cancellationTokenSource?.Cancel();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FrmTextFromTc5));
		this.btnCancel = new Button();
		this.btnOK = new Button();
		this.grid1 = new Grid();
		this.splitContainer1 = new SplitContainer();
		this.chkLoadOnlyFirstThreeLanguages = new CheckBox();
		this.ucSelectTextBlockAndType1 = new UcSelectTextBlockAndType();
		this.label1 = new Label();
		this.tbFind = new TextBox();
		this.lblProgressFeedBack = new Label();
		((ISupportInitialize)this.splitContainer1).BeginInit();
		this.splitContainer1.Panel1.SuspendLayout();
		this.splitContainer1.Panel2.SuspendLayout();
		this.splitContainer1.SuspendLayout();
		this.SuspendLayout();
		this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnCancel.DialogResult = DialogResult.Cancel;
		this.btnCancel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
		this.btnCancel.ForeColor = Color.Brown;
		this.btnCancel.Image = (Image)componentResourceManager.GetObject("btnCancel.Image");
		this.btnCancel.Location = new Point(851, 698);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new Size(105, 27);
		this.btnCancel.TabIndex = 7;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnCancel.UseVisualStyleBackColor = true;
		this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
		this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.btnOK.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
		this.btnOK.ForeColor = Color.Green;
		this.btnOK.Image = (Image)componentResourceManager.GetObject("btnOK.Image");
		this.btnOK.ImageAlign = ContentAlignment.TopCenter;
		this.btnOK.Location = new Point(713, 698);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new Size(132, 27);
		this.btnOK.TabIndex = 6;
		this.btnOK.Text = "Import Texts";
		this.btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnOK.UseVisualStyleBackColor = true;
		this.btnOK.Click += new EventHandler(this.btnOK_Click);
		this.grid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.grid1.CheckedImage = (Bitmap)componentResourceManager.GetObject("grid1.CheckedImage");
		this.grid1.DefaultFont = new Font("Microsoft Sans Serif", 9F);
		this.grid1.DefaultRowHeight = 28;
		this.grid1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		this.grid1.GridColor = Color.FromArgb(192, 192, 192);
		this.grid1.Location = new Point(0, 25);
		this.grid1.Name = "grid1";
		this.grid1.Rows = 1;
		this.grid1.Size = new Size(944, 350);
		this.grid1.TabIndex = 0;
		this.grid1.UncheckedImage = (Bitmap)componentResourceManager.GetObject("grid1.UncheckedImage");
		this.grid1.CellChange += new Grid.CellChangeEventHandler(this.grid1_CellChange);
		this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.splitContainer1.FixedPanel = FixedPanel.Panel1;
		this.splitContainer1.Location = new Point(12, 12);
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Orientation = Orientation.Horizontal;
		this.splitContainer1.Panel1.Controls.Add(this.chkLoadOnlyFirstThreeLanguages);
		this.splitContainer1.Panel1.Controls.Add(this.ucSelectTextBlockAndType1);
		this.splitContainer1.Panel2.Controls.Add(this.label1);
		this.splitContainer1.Panel2.Controls.Add(this.tbFind);
		this.splitContainer1.Panel2.Controls.Add(this.grid1);
		this.splitContainer1.Panel2MinSize = 30;
		this.splitContainer1.Size = new Size(944, 680);
		this.splitContainer1.SplitterDistance = 300;
		this.splitContainer1.TabIndex = 10;
		this.chkLoadOnlyFirstThreeLanguages.AutoSize = true;
		this.chkLoadOnlyFirstThreeLanguages.Checked = true;
		this.chkLoadOnlyFirstThreeLanguages.CheckState = CheckState.Checked;
		this.chkLoadOnlyFirstThreeLanguages.Location = new Point(6, 272);
		this.chkLoadOnlyFirstThreeLanguages.Name = "chkLoadOnlyFirstThreeLanguages";
		this.chkLoadOnlyFirstThreeLanguages.Size = new Size(183, 17);
		this.chkLoadOnlyFirstThreeLanguages.TabIndex = 1;
		this.chkLoadOnlyFirstThreeLanguages.Text = "Load Only First Three Languages";
		this.chkLoadOnlyFirstThreeLanguages.UseVisualStyleBackColor = true;
		this.chkLoadOnlyFirstThreeLanguages.CheckedChanged += new EventHandler(this.chkLoadOnlyFirstThreeLanguages_CheckedChanged);
		this.ucSelectTextBlockAndType1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.ucSelectTextBlockAndType1.CurrentTextResourceBlock = eTextResBlock.AnInTexts;
		this.ucSelectTextBlockAndType1.Location = new Point(0, 0);
		this.ucSelectTextBlockAndType1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		this.ucSelectTextBlockAndType1.Name = "ucSelectTextBlockAndType1";
		this.ucSelectTextBlockAndType1.Size = new Size(944, 266);
		this.ucSelectTextBlockAndType1.TabIndex = 0;
		this.ucSelectTextBlockAndType1.Sel_Changed += new UcSelectTextBlockAndType.delSelChanged(this.ucSelectTextBlockAndType1_Sel_Changed);
		this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.label1.AutoSize = true;
		this.label1.Location = new Point(773, 5);
		this.label1.Name = "label1";
		this.label1.Size = new Size(44, 13);
		this.label1.TabIndex = 2;
		this.label1.Text = "Search:";
		this.tbFind.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.tbFind.Location = new Point(823, 2);
		this.tbFind.Name = "tbFind";
		this.tbFind.Size = new Size(121, 20);
		this.tbFind.TabIndex = 1;
		this.tbFind.TextChanged += new EventHandler(this.tbFind_TextChanged);
		this.lblProgressFeedBack.AutoSize = true;
		this.lblProgressFeedBack.Location = new Point(15, 705);
		this.lblProgressFeedBack.Name = "lblProgressFeedBack";
		this.lblProgressFeedBack.Size = new Size(0, 13);
		this.lblProgressFeedBack.TabIndex = 11;
		this.AcceptButton = this.btnOK;
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new Size(968, 737);
		this.Controls.Add(this.lblProgressFeedBack);
		this.Controls.Add(this.splitContainer1);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FrmTextFromTc5";
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Create Text From Text_Core";
		this.Shown += new EventHandler(this.FrmTextFromTc5_Shown);
		this.splitContainer1.Panel1.ResumeLayout(false);
		this.splitContainer1.Panel1.PerformLayout();
		this.splitContainer1.Panel2.ResumeLayout(false);
		this.splitContainer1.Panel2.PerformLayout();
		((ISupportInitialize)this.splitContainer1).EndInit();
		this.splitContainer1.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Grid column indexes; column 0 is hidden, and languages fill Lang onward, one column each.
	/// </summary>
	private enum Col : int
	{
		Chk = 1,
		Seq = 2,
		Lang = 3
	}
}
