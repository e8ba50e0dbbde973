namespace TIME.Core
{
    /// <summary>
    /// Receives the notifications of the Subjects it subscribes to.
    /// </summary>
    public interface Observer
    {
        void update(Subject s);
    }

    /// <summary>
    /// Marshals an update onto another thread (Control.Invoke).
    /// </summary>
    public delegate void UpdateDelegate(Subject s);
}
