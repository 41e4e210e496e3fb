/*
 * A screen push configuration that adds nothing to the base. It passes the module, mic,
 * speaker-capture, AGC and mute settings straight through and has no camera setting.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class SmartScreenPushConfiguration : SmartPushConfiguration
    {
        public SmartScreenPushConfiguration(PushSourceModule pushSourceModule, EnumStringParameter micParameter, BoolParameter collectPCSpeakerParameter, BoolParameter isAGCParameter, bool isMute) : base(pushSourceModule, micParameter, collectPCSpeakerParameter, isAGCParameter, isMute)
        {
        }
    }
}
