using System;

namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// A memento that knows the type of object its state was taken from
    /// </summary>
    public interface ITypedMemento : IMemento
    {
        Type reflectedType { get; }
    }
}
