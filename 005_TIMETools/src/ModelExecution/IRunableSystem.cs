namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// A system that a multiple runs controller resets and runs once per iteration
    /// </summary>
    public interface IRunableSystem
    {
        void reset();
        void run();
        void stop();
    }
}
