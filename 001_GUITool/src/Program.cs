/*
 * Entry point: enables visual styles, turns off GDI+ compatible text rendering, then runs MainForm
 * on the single-threaded apartment Windows Forms requires until the form closes.
 */
using System;
using System.Windows.Forms;
using TIME.Visualisation.Decorators;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Winforms;
using ProfileSplineLib;
using TIME.DataTypes;
using TIME.Core;
using TIME.Visualisation.Decorators.AxisTransforms;

namespace GUITool {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new MainForm() );
        }
    }
}
