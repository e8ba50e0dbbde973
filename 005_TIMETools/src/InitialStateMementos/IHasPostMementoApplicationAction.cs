namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// An object that must react after a memento has been applied to it
    /// </summary>
    public interface IHasPostMementoApplicationAction
    {
        void PostMementoApplicationAction();
    }
}
