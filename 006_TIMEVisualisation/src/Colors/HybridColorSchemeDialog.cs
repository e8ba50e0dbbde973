namespace TIME.Visualisation.Colors
{
    public partial class HybridColorSchemeDialog : System.Windows.Forms.Form
    {
    }
}
