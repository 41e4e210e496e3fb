/*
 * Base for push settings. Most values are read from configuration parameters each time they are
 * asked for: the mic's index in the device manager's list, the audio mode chosen from the module
 * and the PC-speaker setting, and AGC. PushMode, which defaults to Video, and IsMute are plain
 * settable state that PushLive reads and updates. The device manager is fetched once in the
 * constructor from AppManager, so that manager must be registered before any configuration is
 * built.
 */
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public abstract class SmartPushConfiguration
    {
        private readonly IDeviceManager _deviceManager;

        private readonly EnumStringParameter _micParameter;

        private readonly BoolParameter _collectPCSpeakerParameter;

        private readonly BoolParameter _isAGCParameter;

        public PushSourceModule PushSourceModule { get; }

        public PushMode PushMode { get; set; }

        public int AudioDeviceIndex
        {
            get
            {
                // Looked up on every read, so it follows changes to the mic setting and the device
                // list. For example, with devices [A, B] and the setting B, this returns 1; an
                // unknown id returns -1.
                var device = _deviceManager.MicDevices.FirstOrDefault(d => d.Id == _micParameter.Value);

                if (device != null)
                {
                    return _deviceManager.MicDevices.IndexOf(device);
                }

                return -1;
            }
        }

        public AudioMode AudioMode
        {
            get
            {
                // The Chat module always uses the mic alone, whatever the speaker setting is.
                // Other modules mix in PC speaker audio when that setting is true.
                if (PushSourceModule == PushSourceModule.Chat)
                {
                    return AudioMode.Mic;
                }
                else
                {
                    return _collectPCSpeakerParameter.Value ? AudioMode.Mix : AudioMode.Mic;
                }
            }
        }

        public bool IsMute { get; set; }

        public bool IsAGC => _isAGCParameter.Value;

        protected SmartPushConfiguration(PushSourceModule pushSourceModule, EnumStringParameter micParameter, BoolParameter collectPCSpeakerParameter, BoolParameter isAGCParameter, bool isMute)
        {
            // Every configuration starts in Video mode; callers switch PushMode to Audio
            // afterwards if needed.
            PushMode = PushMode.Video;
            _micParameter = micParameter;
            _collectPCSpeakerParameter = collectPCSpeakerParameter;
            _isAGCParameter = isAGCParameter;
            IsMute = isMute;
            PushSourceModule = pushSourceModule;
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _deviceManager = platformManager.DeviceManager;
        }

        public string OutPutMicInfo()
        {
            var device = _deviceManager.MicDevices.FirstOrDefault(d => d.Id == _micParameter.Value);

            // When the configured id matches no device, both fields appear empty in the text.
            return $"Audio device id:{device?.Id},Audio device name:{device?.Name}";
        }
    }
}
