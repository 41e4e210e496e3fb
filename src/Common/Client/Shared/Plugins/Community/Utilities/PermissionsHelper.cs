/*
 * Holds replaceable asynchronous permission requests for camera, audio recording and contacts.
 * Each one defaults to a thread-pool task that resolves true, so callers get a granted result
 * unless a platform assigns its own delegate.
 */
using System;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities
{
    public class PermissionsHelper: IPermissionsHelper
    {
        public Func<Task<bool>> RequestPermissionsCamera { get; set; }
        public Func<Task<bool>> RequestPermissionsRecordAudio { get; set; }
        public Func<Task<bool>> RequestPermissionsReadContacts { get; set; }

        public PermissionsHelper()
        {
            RequestPermissionsCamera = () => Task.Run(() => true);
            RequestPermissionsRecordAudio = () => Task.Run(() => true);
            RequestPermissionsReadContacts = () => Task.Run(() => true);
        }
    }
}
