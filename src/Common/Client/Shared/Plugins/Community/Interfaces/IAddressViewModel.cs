using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    /// <summary>
    /// A contact or group in a list to pick from.
    /// </summary>
    public interface IAddressViewModel
    {
        string Id { get; }

        bool Checked { get; set; }

        IAddress GetAddress();
    }
}
