using System;
using System.Threading.Tasks;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    /// <summary>
    /// Asks the user for the platform's permissions; each request completes with whether it was
    /// granted.
    /// </summary>
    public interface IPermissionsHelper
    {
        Func<Task<bool>> RequestPermissionsCamera { get; }

        Func<Task<bool>> RequestPermissionsRecordAudio { get; }

        Func<Task<bool>> RequestPermissionsReadContacts { get; }
    }
}
