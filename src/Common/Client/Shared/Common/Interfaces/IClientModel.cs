namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// Marks a client model.
    /// </summary>
    public interface IClientModel
    {
    }
}
