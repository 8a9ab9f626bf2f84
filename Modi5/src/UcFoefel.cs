/*
 * Provides an editor for the controller's OdFile entries: a list on the left selects an entry, and
 * a grid on the right shows that entry's DataBytes in groups of four per row. Adding or removing
 * an entry changes OdFile and rebuilds the whole view, while adding or removing a subindex
 * replaces the selected entry's byte array with a copy that is four bytes longer or shorter. The
 * controller property must be set before Rebuild or any button is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Modi5
{
	public partial class UcFoefel : UserControl
	{
		public telvedor.aClsController	controller
		{ get; set; }

		/// <summary>
		/// Set while RebuildGrid fills the grid, so grid1_CellChange ignores changes made by code
		/// rather than by the user.
		/// </summary>
		private bool		m_Rebuilding = false;

		/// <summary>
		/// Returns null when nothing is selected, and every handler that changes data checks this
		/// first.
		/// </summary>
		private telvedor.Fsp.ClsOdSdo CurrOdSDO
		{
			get
			{
				if (lbIndexes.SelectedIndex < 0)
					return null;
				else
					return (telvedor.Fsp.ClsOdSdo)lbIndexes.SelectedItem;
			}
		}

		#region public methods
		public UcFoefel()
		{
			InitializeComponent();

			grid1.Column(0).Alignment			= FlexCell.AlignmentEnum.RightCenter;
			grid1.Cell(0, 0).Text				= "SI";
			grid1.Column(1).Alignment			= FlexCell.AlignmentEnum.LeftCenter;
			grid1.Column(2).Alignment			= FlexCell.AlignmentEnum.LeftCenter;
			grid1.Column(3).Alignment			= FlexCell.AlignmentEnum.LeftCenter;
			grid1.Column(4).Alignment			= FlexCell.AlignmentEnum.LeftCenter;

			grid1.Cell(0, 1).Text				= "B4";
			grid1.Cell(0, 2).Text				= "B3";
			grid1.Cell(0, 3).Text				= "B2";
			grid1.Cell(0, 4).Text				= "B1";
		}

		public void Rebuild()
		{
			lbIndexes.Items.Clear();
			foreach (telvedor.Fsp.ClsOdSdo odsdo in controller.OdFile)
			{
				// Only entries whose Sdo is null are listed.
				if (odsdo.Sdo == null)
					lbIndexes.Items.Add(odsdo);
			}
			lbIndexes.DisplayMember = "sIndexWithOffset";

			RebuildGrid();
		}
		#endregion public methods

		#region private methods
		private void RebuildGrid()
		{
			if (CurrOdSDO == null)
			{
				grid1.Rows = 1;
				return;
			}

			if (m_Rebuilding) return;
			m_Rebuilding = true;

			grid1.AutoRedraw = false;

			// One header row plus one row per four bytes; 8 data bytes give 3 rows.
			grid1.Rows			= CurrOdSDO.DataBytes.Length / 4 + 1;

			int				r = 1;
			int				c = 4;
			if (grid1.Rows > 1)
				grid1.Range(1, 1, grid1.Rows - 1, grid1.Cols - 1).ClearAll();
			// Bytes fill each row from column 4 down to column 1, so byte 0 lands in B1 and byte 3
			// in B4, and then the next row starts.
			foreach (byte data in CurrOdSDO.DataBytes)
			{
				grid1.Cell(r, 0).Text		= r.ToString();
				grid1.Cell(r, c).Text		= data.ToString();

				if (c > 1)
				{
					c--;
				}
				else
				{
					c = 4;
					r++;
				}
			}
			
			grid1.AutoRedraw				= true;
			grid1.Refresh();

			m_Rebuilding						= false;
		}
		#endregion private methods

		#region eventhandlers
		private void grid1_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			if (m_Rebuilding) return;

			if (CurrOdSDO == null) return;

			try
			{
				// Reverses the layout used by RebuildGrid; row 2, column 1 (B4) gives (2-1)*4 +
				// (4-1) = 7.
				int				offset		= (e.Row - 1) * 4  + (4 - e.Col);

				// Convert.ToByte throws on text that is not a number from 0 to 255, which the
				// catch turns into a pink cell.
				CurrOdSDO.DataBytes[offset]	= System.Convert.ToByte(grid1.Cell(e.Row, e.Col).Text);

				grid1.Cell(e.Row, e.Col).BackColor	= System.Drawing.Color.Wheat;
			}
			catch
			{
				MessageBox.Show("Invalid value!");
				grid1.Cell(e.Row, e.Col).BackColor	= System.Drawing.Color.LightPink;
			}
		}

		private void lbIndexes_SelectedIndexChanged(object sender, EventArgs e)
		{
			RebuildGrid();
		}

		private void mnuAddIndex_Click(object sender, EventArgs e)
		{
			string				sIndex		= telvedor.FrmInputbox.AskString("Please enter the index (hex) of the new SDO", "New index");
			if (string.IsNullOrEmpty(sIndex)) return;

			ushort				iIndex		= 0;
			try
			{
				iIndex						= Convert.ToUInt16(sIndex, 16);
			}
			catch
			{
				MessageBox.Show("Impossible index: " + sIndex);
				return;
			}

			MemoryStream		ms			= new System.IO.MemoryStream();
			BinaryWriter		bw			= new System.IO.BinaryWriter(ms);
			bw.Write((ushort)1);
			bw.Write(iIndex);
			bw.Write((int)0);
			bw.Flush();
			// The stream is rewound so the ClsOdSdo constructor reads the three values from the
			// start.
			ms.Position						= 0;
			controller.OdFile.Add(new telvedor.Fsp.ClsOdSdo(controller.OdFile, ms));

			Rebuild();
			lbIndexes.Text					= sIndex;

			bw.Close();
		}

		private void mnuDeleteIndex_Click(object sender, EventArgs e)
		{
			if (CurrOdSDO != null)
				controller.OdFile.Remove(CurrOdSDO);
			Rebuild();
		}

		private void tbtnAddSI_Click(object sender, EventArgs e)
		{
			if (CurrOdSDO == null) return;
			// The array grows by four zero bytes, which is one new grid row.
			byte[]					newData		= new byte[CurrOdSDO.DataBytes.Length + 4];
			Buffer.BlockCopy(CurrOdSDO.DataBytes, 0, newData, 0, CurrOdSDO.DataBytes.Length);
			CurrOdSDO.DataBytes					= newData;

			RebuildGrid();
		}

		private void tbtnRemoveSI_Click(object sender, EventArgs e)
		{
			// Arrays shorter than four bytes are left unchanged; otherwise the last four bytes,
			// the bottom grid row, are dropped.
			if ((CurrOdSDO == null)|| CurrOdSDO.DataBytes.Length < 4) return;

			byte[]					newData		= new byte[CurrOdSDO.DataBytes.Length - 4];
			Buffer.BlockCopy(CurrOdSDO.DataBytes, 0, newData, 0, CurrOdSDO.DataBytes.Length - 4);
			CurrOdSDO.DataBytes					= newData;

			RebuildGrid();
		}

		private void grid1_DoubleClick(object Sender, EventArgs e)
		{
			// Row 0 is the header and has no bytes behind it.
			if (grid1.ActiveCell.Row <= 0) return;

			byte[]					data		= new byte[4];
			// Start of the four bytes for the clicked row, whatever column was clicked; the
			// dialog's result overwrites all four.
			int						offset		= (grid1.ActiveCell.Row - 1) * 4;
			Buffer.BlockCopy(CurrOdSDO.DataBytes, offset, data, 0, 4);

			using (Forms.FrmFoefel frm = new Modi5.Forms.FrmFoefel(data))
				if (frm.ShowDialog() ==  DialogResult.OK)
				{
					Buffer.BlockCopy(frm.Value, 0, CurrOdSDO.DataBytes, offset, 4);
					RebuildGrid();
				}
		}
		#endregion eventhandlers
	}
}
