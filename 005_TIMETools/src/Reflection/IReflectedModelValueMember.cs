namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Marks a reflected item whose value is a member of the model of a model runner
    /// </summary>
    public interface IReflectedModelValueMember
    {
    }
}
