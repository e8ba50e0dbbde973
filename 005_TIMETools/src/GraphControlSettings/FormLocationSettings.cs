namespace TIME.Tools.GraphControlSettings
{
        /// <summary>
    /// Form Locations Settings
    /// This class maintains persistence in loading/saving the specific settings relating to the position/size of forms.
    /// This class also holds common functionality as well.
    /// </summary>
    public class FormLocationSettings
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public FormLocationSettings()
        {
            FormLocationSettingsIO.LoadLocationSettingDefaults(this);
        }

        /// <summary>
        /// Width of Graph control
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Height of Graph control
        /// </summary>
        public int Height { get; set; }
    }
}
