namespace TIME.Visualisation.Colors
{
    using System;
    using TIME.Core;

    partial class HybridColorSchemeDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HybridColorScheme _colorScheme;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(384, 374);
            this.Name = "ColourSchemeForm";
            this.Text = "Select/Edit a Colour Scheme";
        }

        #endregion

        System.Windows.Forms.ColorDialog clg = new System.Windows.Forms.ColorDialog();

        public HybridColorSchemeDialog(): base()
        {
            this.InitializeComponent();
            int x = 5;
            int y = 5;
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    ColourWell well = new ColourWell();
                    well.index = this.Controls.Count;
                    well.parentForm = this;
                    well.Height = 16;
                    well.Width = 16;
                    well.Location = new System.Drawing.Point(x, y);
                    x += well.Width + 2;
                    well.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
                    this.Controls.Add(well);
                }
                x = 5;
                y += 18;
            }
            startWell = (ColourWell)this.Controls[0];
            endWell = (ColourWell)this.Controls[0];
            _colorScheme = new HybridColorScheme();
        }

        public ColorScheme colorScheme
        {
            get
            {
                return (ColorScheme) _colorScheme;
            }
            set
            {
                try
                {
                    _colorScheme = (HybridColorScheme)value;
                }
                catch (Exception)
                {
                    _colorScheme = new HybridColorScheme();
                }
                updateWells();
            }
        }

        public Data data { get; set; }

        private bool mouseDown;

        public void OnMouseDownForm(ColourWell sender, System.Windows.Forms.MouseEventArgs e)
        {
            mouseDown = true;
            startWell = sender;
        }

        public void OnMouseUpForm(ColourWell sender, System.Windows.Forms.MouseEventArgs e)
        {
            mouseDown = false;
        }

        private ColourWell startWell;
        private ColourWell endWell;

        public void OnMouseMoveForm(ColourWell sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mouseDown)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    if (this.Controls[i].Bounds.Contains(new System.Drawing.Point(e.X, e.Y)))
                    {
                        endWell = (ColourWell)this.Controls[i];
                    }
                }

                int lowIndex = Math.Min(startWell.index, endWell.index);
                int highIndex = Math.Max(startWell.index, endWell.index);

                for (int i = lowIndex; i <= highIndex; i++)
                {
                    ColourWell w = (ColourWell)this.Controls[i];
                    w.setColour(System.Drawing.Color.FromArgb(255, 255, 255));
                }

                for (int i = highIndex + 1; i < this.Controls.Count; i++)
                {
                    ColourWell w = (ColourWell)this.Controls[i];
                    w.setColour(System.Drawing.Color.FromArgb(0, 0, 0));
                }
            }
        }

        public void showColourSelectionDialog()
        {
            if (clg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                startWell.setColour(clg.Color);
                if (clg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    endWell.setColour(clg.Color);
                    ContinuousColorScheme c = new ContinuousColorScheme(startWell.Colour(), startWell.index, endWell.Colour(), endWell.index);
                    _colorScheme.addScheme(c);
                    for (int i = startWell.index + 1; i < endWell.index; i++)
                    {
                        ColourWell w = (ColourWell)this.Controls[i];

                        w.setColour(c.colorFor(w.index, startWell.index, endWell.index));
                    }
                }
            }
            mouseDown = false;
        }

        private void updateWells()
        {
            for (int i = 0; i < 256; i++)
            {
                ColourWell w = (ColourWell)this.Controls[i];
                w.setColour(_colorScheme.colorFor(w.index, 0, 256));
            }
        }
    }
}
