/*
 * Wraps a combo box that shows each item's Name and re-raises user selection changes as its own
 * selectedIndexChanged event. Assigning selectedItem or dataSource from code raises the ignore
 * flag around the assignment, so the index changes it causes are not reported to subscribers.
 */
using System;
using System.Windows.Forms;

namespace TIME.Winforms.Prototyping
{
	public partial class ComboboxIDCtrl : UserControl
	{
		bool _ignoreComboboxChange = false;
		bool _selectedIndexChanged = false; // To ensure not selecting more than once

		public ComboboxIDCtrl()
		{
			InitializeComponent();
			this.comboBox.DisplayMember = "Name";
		}

		public ComboBoxID selectedItem
		{
			get
			{
				return this.comboBox.SelectedItem as ComboBoxID;
			}

			set
			{
				this._ignoreComboboxChange = true;

				this.comboBox.SelectedItem = value;

				this._ignoreComboboxChange = false;
			}
		}

		public ComboboxIDList dataSource
		{
			get
			{
				return (ComboboxIDList)this.comboBox.DataSource;
			}
			set
			{
				this._ignoreComboboxChange = true;
				
				this.comboBox.BeginUpdate(); 
				try
				{
					this.comboBox.DataSource = value;

				}
				finally
				{
					this.comboBox.EndUpdate();
					
					this._ignoreComboboxChange = false;
				}
			}
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Set only while selectedItem or dataSource is being assigned, so changes made by code
			// return here.
			if (this._ignoreComboboxChange) return;
			if (this._selectedIndexChanged) return;

			try
			{
				// Held true while subscribers run, so a selection change made inside a handler
				// returns early rather than raising the event again.
				this._selectedIndexChanged = true;

				this.onSelectedIndexChanged();
			}
			finally
			{
				this._selectedIndexChanged = false;
			}
		}

		private void onSelectedIndexChanged()
		{
			if (this.selectedIndexChanged != null)
				this.selectedIndexChanged(this, EventArgs.Empty);
		}

		public event EventHandler selectedIndexChanged;
	}
}
