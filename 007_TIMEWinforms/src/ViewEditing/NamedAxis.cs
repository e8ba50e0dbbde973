namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// an Axis that has a name.  Used to determine the wayu
    /// that units are used
    /// </summary>
    public enum NamedAxis { X, Y }
}
