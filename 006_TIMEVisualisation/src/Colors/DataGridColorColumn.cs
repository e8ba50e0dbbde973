using System;
using System.Windows.Forms;
using System.Drawing;

namespace TIME.Visualisation.Colors
{
	///<summary>
	///DataGrid column style for drawing a color in the datagrid
	///</summary>
	public class DataGridColorColumn:System.Windows.Forms.DataGridColumnStyle
	{

		///<summary>
		///the color editor (a control)
		///</summary>
		protected TIME.Visualisation.Colors.ColorEdit editor;

		///<summary>
		///are we in edit mode atm?
		///</summary>
		protected bool inEdit;

		private bool editEmpty;

		private Color editStartColor;

		///<summary>
		///Init the column
		///</summary>
		public DataGridColorColumn():base()
		{
			this.editor=new TIME.Visualisation.Colors.ColorEdit();
			this.editor.Visible=false;
			this.editor.BorderStyle=BorderStyle.FixedSingle;
		}

		///<summary>
		///aborts editing
		///</summary>
		///<param name="rowNum">the row</param>
		protected override void Abort(int rowNum)
		{
			this.hideEditor();
			this.inEdit=false;
		}

		///<summary>
		///commits the current color value.
		///</summary>
		///<param name="dataSource">the source</param>
		///<param name="rowNum">the row num</param>
		///<returns>whether or not it succeeded</returns>
		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum)
		{
			this.hideEditor();
			if(this.inEdit)
			{
				if(!(this.editEmpty && this.editor.Color==this.editStartColor))
					this.SetColumnValueAtRow(dataSource,rowNum,this.editor.Color);
				this.inEdit=false;
				Invalidate();
			}
			return true;
		}

		///<summary>
		/// make the editor disappear....
		///</summary>
		protected override void ConcedeFocus()
		{
			this.editor.Visible=false;
		}

		///<summary>
		///hide the editor
		///</summary>
		protected void hideEditor()
		{
			if(this.editor.Focused)
			{
				this.DataGridTableStyle.DataGrid.Focus();
			}
			this.editor.Visible=false;
		}

		///<summary>
		///service method - setting up the datagrid
		///</summary>
		///<param name="dGrid">the datagrid parent</param>
		protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid dGrid)
		{
			base.SetDataGridInColumn(dGrid);
			if(dGrid!=null)
			{
				dGrid.Controls.Add(this.editor);
			}
		}
		
		
		///<summary>
		///method that starts editing
		///We use the GetColumnValueAtRow method in order to get the value of the object 
		///at the given row.
		///</summary>
		///<param name="source">the source</param>
		///<param name="rowNum">the row</param>
		///<param name="bounds">the bounds</param>
		///<param name="readOnly">is this read only?</param>
		///<param name="instantText">whole text</param>
		///<param name="cellIsVisible">whether the cell is currently visible</param>
		protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			this.inEdit=true;
			this.editEmpty=false;
			if(cellIsVisible)
			{
				object v=this.GetColumnValueAtRow(source, rowNum);
				if(v!=null && !v.Equals(System.DBNull.Value))
				{
					Color c=(Color)v;

					this.editor.Color=c;
					//Make bounds a little bigger
					Rectangle nb=this.getNiceRectangle(bounds);
					nb.Width+=1;
					nb.Height+=1;
					this.editor.Bounds=nb;
				}
				else
				{
					this.editEmpty=true;
					this.editStartColor=this.editor.Color;
				}
				
			}
			this.editor.Visible=cellIsVisible;			
			this.editor.Focus();
		}
		

		///<summary>
		///paint overload that draws nothing
		///</summary>
		///<param name="g"> Graphics</param>
		///<param name="bounds">the bounds</param>
		///<param name="source">the source</param>
		///<param name="rowNum">the row</param>
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum)
		{
		}

		///<summary>
		///overload for paint
		///</summary>
		///<param name="g"> Graphics</param>
		///<param name="bounds">the bounds</param>
		///<param name="source">the source</param>
		///<param name="rowNum">the row</param>
		///<param name="alignToRight">whether to align to the right</param>
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight)
		{
		}
		
		///<summary>
		///overload for paint
		///</summary>
		///<param name="g"> Graphics</param>
		///<param name="bounds">the bounds</param>
		///<param name="source">the source</param>
		///<param name="rowNum">the row</param>
		///<param name="backBrush">background brush</param>
		///<param name="foreBrush">foreground brush</param>
		///<param name="alignToRight">whether to align to the right</param>
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush,bounds);

			object v=this.GetColumnValueAtRow(source, rowNum);
			if(v!=null && !v.Equals(System.DBNull.Value))
			{
				Color c=(Color)v;
				using(System.Drawing.Pen p=new System.Drawing.Pen(Color.Black))
				{
				
				Rectangle bs2=getNiceRectangle(bounds);

				p.Color=c;
				g.FillRectangle(p.Brush,bs2);
				p.Color=Color.Black;
				g.DrawRectangle(p,bs2);
				}

			}
		}

		///<summary>
		///makes a rectangle a bit slimmer
		///</summary>
		///<param name="bounds">size to make slimmer</param>
		///<returns>Smaller size rectangle</returns>
		protected Rectangle getNiceRectangle(Rectangle bounds)
		{
			return new Rectangle(bounds.X+2,bounds.Y+2,bounds.Width-4,bounds.Height-4);
		}

		///<summary>
		///service method
		///</summary>
		///<returns>the minimum height</returns>
		protected override int GetMinimumHeight()
		{
			return 8;
		}

		///<summary>
		///service method
		///</summary>
		///<param name="g">Graphics</param>
		///<param name="val">the val</param>
		///<returns> the preferred height</returns>
		protected override int GetPreferredHeight(System.Drawing.Graphics g, object val)
		{
			return 16;
		}

		///<summary>
		///service method
		///</summary>
		///<param name="g">the graphics</param>
		///<param name="val">the val</param>
		///<returns>the preferred size</returns>
		protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object val)
		{
			return new System.Drawing.Size(20,this.GetPreferredHeight(g,val));
		}

	}
}
