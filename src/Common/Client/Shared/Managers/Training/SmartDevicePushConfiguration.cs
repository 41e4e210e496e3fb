/*
 * A push configuration for device capture that adds a camera choice. Mic, speaker-capture, AGC and
 * mute settings are passed to the base unchanged.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class SmartDevicePushConfiguration : SmartPushConfiguration
    {
        private readonly StringParameter _cameraParameter;

        /// <summary>
        /// In Audio mode this is empty. Otherwise it is the camera parameter's current value, or
        /// null when no camera parameter was given.
        /// </summary>
        public string VideoDeviceId => PushMode == PushMode.Audio ? string.Empty : _cameraParameter?.Value;

        public SmartDevicePushConfiguration(PushSourceModule pushSourceModule, EnumStringParameter micParameter, BoolParameter collectPCSpeakerParameter, BoolParameter isAGCParameter, StringParameter cameraParameter = null, bool isMute = false) : base(pushSourceModule, micParameter, collectPCSpeakerParameter, isAGCParameter, isMute)
        {
            _cameraParameter = cameraParameter;
        }
    }
}
