/*
 * Turns named system-manager parameters into display plugin settings. AutoPlayCine, CineInterval,
 * CinePlayMode and ImageQuelity are looked up again on every read, so they follow the current
 * stored value without any caching here. Language and LoggerPath are plain stored properties.
 * SettingChanged is raised only through the protected OnSettingChanged.
 */
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data;
using System;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class ProxyDisplayPluginSetting : IDisplayPluginSetting
    {
        private readonly ISystemManager _systemManager;

        public bool AutoPlayCine => GetAutoPlayCine();

        public int CineInterval => GetCineInterval();

        public VidCinePlayMode CinePlayMode => GetCinePlayMode();

        public string Language { get; set; }

        public VidImageQuality ImageQuelity => GetVidImageQuality();

        public string LoggerPath { get; set; }

        public event EventHandler SettingChanged;

        public ProxyDisplayPluginSetting(ISystemManager systemManager)
        {
            this._systemManager = systemManager;
        }

        private bool GetAutoPlayCine()
        {
            return this._systemManager.GetParameter<BoolParameter>("AutoPlayCine").Value;
        }

        private int GetCineInterval()
        {
            return this._systemManager.GetParameter<RangeIntParameter>("CineInterval").Value;
        }

        /// <summary>
        /// Enum.TryParse here is case-sensitive and also accepts numeric text. A stored string that
        /// matches no VidCinePlayMode name falls back to single loop.
        /// </summary>
        private VidCinePlayMode GetCinePlayMode()
        {
            VidCinePlayMode @enum;
            var text = this._systemManager.GetParameter<EnumStringParameter>("CinePlayMode").Value;
            if (!Enum.TryParse(text, out @enum))
            {
                return VidCinePlayMode.VidCinePlayMode_SingleLoop;
            }
            return @enum;
        }

        private VidImageQuality GetVidImageQuality()
        {
            VidImageQuality result;
            // Only the exact, case-sensitive text "Quality" selects Quality. Any other stored
            // value, such as "quality" or "Speed", yields Speed.
            VidImageQuality vidImageQuality = ((this._systemManager.GetParameter<EnumStringParameter>("ImageProcessingPriorType").Value == "Quality") ? VidImageQuality.Quality : VidImageQuality.Speed);
            if (!Enum.TryParse(vidImageQuality.ToString(), out result))
            {
                return VidImageQuality.Speed;
            }
            return result;
        }

        protected virtual void OnSettingChanged()
        {
            // The null-conditional invoke skips raising the event when no handler is attached,
            // which avoids a NullReferenceException.
            this.SettingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
