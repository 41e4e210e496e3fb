namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A manager that loads the signed-in account's data before the main page shows.
    /// </summary>
    public interface ILoadDataBeforeShowMainPageManager
    {
        void LoadDataBeforeShowMainPage();
    }
}
