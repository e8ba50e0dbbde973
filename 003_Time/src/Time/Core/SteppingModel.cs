namespace TIME.Core {
    /// <summary>
    /// Abstract class base class for a model which can be stepped (in an overridden run function)
    /// </summary>
    public abstract class SteppingModel : Model {
        protected SteppingModel() : base() {}
    }
}
