namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A manager that holds data of the signed-in account in memory; AppManager.ClearCacheManager
    /// clears it.
    /// </summary>
    public interface ICacheManager
    {
        void ClearCache();
    }
}
