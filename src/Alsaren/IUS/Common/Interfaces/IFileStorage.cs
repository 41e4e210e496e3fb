namespace Alsaren.IUS.Common.Interfaces
{
    /// <summary>
    /// Marks a model that is kept in a file store under its Id.
    /// </summary>
    public interface IFileStorage : IStorage
    {
    }
}
