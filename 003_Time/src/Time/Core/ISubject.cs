namespace TIME.Core
{
    /// <summary>
    /// Something that Observers subscribe to and that notifies them of changes.
    /// </summary>
    public interface ISubject
    {
        bool silence { get; set; }
        void subscribe(Observer o);
        void unsubscribe(Observer o);
        bool IsSubscribed(Observer o);
        void notify();
    }
}
