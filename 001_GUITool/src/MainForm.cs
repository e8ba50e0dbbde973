/*
 * Drives a single-window tool that loads soil profiles from a text file and charts one at a time.
 * Import reads the file named in the text box into the binding source behind the list box.
 * Choosing a profile, a lambda or an S2 value each reruns ShowProfileDetails, which redraws three
 * layers: the original depth layers as bars, the profile resampled at standard depths as
 * translucent bars, and the Pycqgen values as a red line. Each layer is created on first display
 * and afterward only refilled, through the ref fields original, stdDepths and cmsLayer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TIME.Visualisation.Decorators;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Winforms;
using ProfileSplineLib;
using TIME.DataTypes;
using TIME.Core;
using TIME.Visualisation.Decorators.AxisTransforms;

namespace GUITool {
    public partial class MainForm : Form {
        public MainForm() {
            #pragma warning disable 168
            // Creates an empty TestVCEditor.txt beside the executable if it is absent;
            // OpenOrCreate leaves an existing file's contents alone, and the using block closes it
            // at once.
            using( var demo = File.Open( Path.Combine( Application.StartupPath, "TestVCEditor.txt" ), FileMode.OpenOrCreate ) ) { }
            #pragma warning restore 168

            InitializeComponent();
            // Must follow InitializeComponent, since it reads the Axis the designer placed in
            // viewControl1's view container.
            SetupViewControl();
            tbFilename.Text = Path.Combine( Application.StartupPath, "input.txt" );
            // Index 4 selects "0.001". This fires cbLambda_SelectedIndexChanged, which draws
            // nothing yet because the list holds no profile.
            cbLambda.SelectedIndex = 4;
        }

        private void btnImport_Click( object sender, EventArgs e ) {
            string filename = tbFilename.Text;
            // A missing file only shows a message; the current list and chart stay as they were.
            if( File.Exists( filename ) ) {
                populateProfiles( filename );
                ShowProfileDetails();
            }
            else
                MessageBox.Show( "Specified file can't be found." );
        }

        private void populateProfiles( string filename ) {
            var profiles = UtilityFunctions.ProfilesFromFile( filename );
            // Rebinding replaces the whole list; listBoxInput shows each profile's ID.
            profileBindingSource.DataSource = profiles;
        }

        private void listBoxInput_SelectedIndexChanged( object sender, EventArgs e ) {
            ShowProfileDetails();
        }

        private void ShowProfileDetails() {
            // SelectedItem is null when the list is empty or nothing is chosen, and the method
            // then leaves the chart unchanged.
            Profile profile = listBoxInput.SelectedItem as Profile;
            if( profile != null ) {
                // Add a bar chart for the original depth layers.
                SetupDepthLayerGraph( profile.DepthLayers, "Original", Color.LightGreen, ref original );

                // The combo box is a drop-down list, so once the constructor has set index 4 the
                // selected item is one of its fixed numeric strings.
                double lambda = double.Parse( (string) cbLambda.SelectedItem );
                double s2 = (double) nudS2.Value;

                // The same Pycqgen array feeds both the resampled bars and the red line, so both
                // reflect the same lambda and S2.
                double[] pycqgen = profile.GetPycqgen( lambda, s2 );
                SetupDepthLayerGraph( profile.ResampleStdDepthLayers( pycqgen ), "Std Depths", Color.FromArgb( 75, Color.Blue ),
                                      ref stdDepths );
                AddDepthLayerLine( pycqgen, "Pycgen (cms)", ref cmsLayer );

                // Redraw picks up the new layer values; ResetExtent then restores the default view
                // extent.
                viewControl1.Redraw();
                viewControl1.Canvas.ResetExtent();
            }
        }

        /// <summary>
        /// Turns depth layers into parallel arrays for a VariableWidthBarsLayer: each value becomes
        /// a bar spanning UpperBound to LowerBound, labelled like "0-10". The first call creates
        /// the layer, applies color and name and adds it to viewControl1; later calls only swap the
        /// arrays, so no duplicate layers appear and a color or name passed later is ignored.
        /// </summary>
        private void SetupDepthLayerGraph( IEnumerable<DepthLayer> list, string name, Color c, ref VariableWidthBarsLayer layer ) {
            // Setup variable width bars layer.
            List<double> values = new List<double>();
            List<string> descriptions = new List<string>();
            List<double> widthstart = new List<double>();
            List<double> widthend = new List<double>();
            foreach( var item in list ) {
                values.Add( item.Value );
                widthstart.Add( item.UpperBound );
                widthend.Add( item.LowerBound );
                string description = string.Format( "{0}-{1}", item.UpperBound, item.LowerBound );
                descriptions.Add( description );
            }
            if( layer == null ) {
                layer = new VariableWidthBarsLayer( values.ToArray(), widthstart.ToArray(), widthend.ToArray(), descriptions.ToArray() );
                layer.barsColor = c;
                layer.Name = name;
                viewControl1.AddLayer( layer );
            }
            else {
                layer.SetValues( values.ToArray(), widthstart.ToArray(), widthend.ToArray(), descriptions.ToArray() );
            }
        }

        /// <summary>
        /// Plots value i at height i + 0.5, the middle of unit band i; e.g. p = {3.2, 2.8} gives
        /// points (3.2, 0.5) and (2.8, 1.5). As with the bars, the layer is created once and
        /// afterward only given new axis data.
        /// </summary>
        private void AddDepthLayerLine( double[] p, string name, ref GraphLayer layer ) {
            List<double> xAxis = new List<double>();
            List<double> yAxis = new List<double>();
            for( int i = 0; i < p.Length; i++ ) {
                xAxis.Add( p[i] );
                yAxis.Add( i + 0.5 );
            }
            if( layer == null ) {
                layer = new GraphLayer( xAxis.ToArray(), yAxis.ToArray(), Color.Red );
                layer.Name = name;
                layer.PenWidth = 3;
                layer.showPoints = false;
                viewControl1.AddLayer( layer );
                viewControl1.Redraw();
            }
            else {
                layer.xAxis = new ArrayedData( xAxis.ToArray() );
                layer.yAxis = new ArrayedData( yAxis.ToArray() );
                viewControl1.Redraw();
            }
        }

        protected void SetupViewControl() {
            var ax = viewControl1.ViewContainer.View as Axis;
            // Overrides the designer's axis look: a gradient fill ending in white and ticks on
            // both axes.
            ax.Backwall.Fill = true;
            ax.Backwall.BeginColor = Color.PaleGoldenrod;
            ax.Backwall.EndColor = Color.White;
            ax.ShowXTicks = true;
            ax.ShowYTicks = true;
            viewControl1.Canvas.DefaultExtents += new DefaultExtentsHandler( Canvas_DefaultExtents );
            viewControl1.Redraw();
        }

        void Canvas_DefaultExtents( object sender, DefineExtentsArgs args ) {
            // Whatever the data, the horizontal range starts at 0 and its east bound is doubled,
            // e.g. 5 becomes 10, while the vertical range is fixed at 0 to 200.
            args.West = 0;
            args.East *= 2;
            args.North = 0;
            args.South = 200;
        }

        private void cbLambda_SelectedIndexChanged( object sender, EventArgs e ) {
            ShowProfileDetails();
        }

        private void nudS2_ValueChanged( object sender, EventArgs e ) {
            ShowProfileDetails();
        }

        private void btnOpenFile_Click( object sender, EventArgs e ) {
            // Setup and show dialog.
            openFileDialog1.FileName = tbFilename.Text;
            if( openFileDialog1.ShowDialog() == DialogResult.OK ) {
                tbFilename.Text = openFileDialog1.FileName;
            }
        }

    }
}
