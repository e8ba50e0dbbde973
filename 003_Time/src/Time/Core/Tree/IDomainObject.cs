namespace TIME.Core.Tree
{
    /// <summary>
    /// An object of the domain model, identified by its id
    /// </summary>
    public interface IDomainObject
    {
        int id { get; set; }
    }
}
