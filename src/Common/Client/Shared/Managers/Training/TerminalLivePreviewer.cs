/*
 * Keeps a list of live sources (local camera devices, then online terminals) and moves the current
 * selection through it. RefreshDataSource rebuilds the list and restores the saved selection.
 * ChangeDevice picks the next source, chosen by the kind of live model that is active now. Each
 * time the selection changes, OnCurrentDataSourceInfoChanged saves the source's Id and type to
 * system parameters. It also writes the Id to DataSource.DeviceId and sets DataSource.LiveModel to
 * the single pusher for a camera or the single player for a terminal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class TerminalLivePreviewer : BasePreviewer
    {
        private readonly ILiveUSManager _liveUsManager;
        /// <summary>
        /// Holds the Id of the last selected source of either kind; RefreshDataSource matches it
        /// against the rebuilt list to restore the selection.
        /// </summary>
        private readonly StringParameter _terminalParameter;
        private readonly EnumStringParameter _terminalLiveDataSourceType;
        /// <summary>
        /// One pusher and one player are created per previewer and reused on every switch;
        /// DataSource.LiveModel reference equality with _pusher tells ChangeDevice which kind is
        /// active.
        /// </summary>
        private readonly PushLive _pusher;
        private readonly PlayLive _player;

        public TerminalLivePreviewer()
        {
            // Needs ISystemManager, ILiveUSManager and both named parameters to be available from
            // AppManager when the previewer is constructed.
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _terminalParameter = systemManager.GetParameter<StringParameter>("CaptureCard");
            _terminalLiveDataSourceType = systemManager.GetParameter<EnumStringParameter>("TerminalLiveDataSourceType");
            _liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
            _pusher = new PushLive();
            _player = new PlayLive();
        }

        public override void SetPushConfiguration(SmartDevicePushConfiguration smartDevicePushConfiguration)
        {
            _pusher.SetPushConfiguration(smartDevicePushConfiguration);
        }

        /// <summary>
        /// The cycle goes through the cameras in order, then the terminals, then wraps back to the
        /// first camera. For example, with cameras A and B and terminal T1 the order is A, B, T1,
        /// A.
        /// </summary>
        public override void ChangeDevice()
        {
            if(DataSource.LiveModel == null)
            {
                TryFindFirstInputDevice();
                return;
            }
            // Any model other than the pusher, including the player, is treated as terminal mode.
            if(DataSource.LiveModel == _pusher)
            {
                TryFindNextInputDevice();
                return;
            }

            TryFindNextTermimalLiveDevice();
        }

        private void TryFindNextTermimalLiveDevice()
        {
            // Terminals keep their order from DataSourceInfos, which is the order
            // RefreshDataSource added them.
            var terminals = (from x in DataSourceInfos where x.LiveDataSourceType == LiveDataSourceType.TerminalLive select x).ToList();

            var id = DataSource.DeviceId;
            
                //if some terminal is selected
            var currentSelectDeviceItem = terminals.FirstOrDefault(x => x.Id == id);
            if (currentSelectDeviceItem != null)
            {
                // With terminals T1, T2 selected at T2, index is 1 == Count - 1, so the cycle
                // leaves the terminals.
                var index = terminals.IndexOf(currentSelectDeviceItem);
                //if current selected terminal is the last one
                if (index == terminals.Count - 1)
                {
                    TryPreferSelectInputDevice(terminals);
                }
                else
                {
                    //select the next terminal
                    CurrentDataSourceInfo = terminals.ElementAt(index + 1);
                }
            }
            else
            {
                //try find capture card first
                var firstDevice = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.VideoInputDevice).ToList().FirstOrDefault();
                if (firstDevice != null)
                {
                    CurrentDataSourceInfo = firstDevice;
                    return;
                }

                //if there is no device selected, and camera is empty, then return. Else select the first terminal.
                var firstTerminal = terminals.FirstOrDefault();
                if (firstTerminal != null)
                {
                    CurrentDataSourceInfo = firstTerminal;
                }
            }
        }

        /// <summary>
        /// Called after the last terminal; goes to the first camera, or wraps to the first terminal
        /// if there are no cameras. If both lists are empty the selection is left as it is.
        /// </summary>
        private void TryPreferSelectInputDevice(List<LiveDataSourceInfo> terminals)
        {
            var firstDevice = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.VideoInputDevice).ToList().FirstOrDefault();
            if (firstDevice != null)
            {
                CurrentDataSourceInfo = firstDevice;
                return;
            }

            var firstTerminal = terminals.FirstOrDefault();
            if(firstTerminal != null)
            {
                CurrentDataSourceInfo = firstTerminal;
            }
        }

        /// <summary>
        /// Mirrors TryFindNextTermimalLiveDevice with the roles of cameras and terminals swapped.
        /// </summary>
        private void TryFindNextInputDevice()
        {
            var devices = (from x in DataSourceInfos where x.LiveDataSourceType == LiveDataSourceType.VideoInputDevice select x).ToList();

            var id = DataSource.DeviceId;
            var currentSelectDeviceItem = devices.FirstOrDefault(d => d.Id == id);
            var firstDevice = devices.FirstOrDefault();

            // The selected Id is no longer among the cameras, for example because the device was
            // removed, so the first camera is taken, and a terminal only if there are no cameras.
            if (currentSelectDeviceItem == null)
            {
                if (firstDevice != null)
                {
                    CurrentDataSourceInfo = firstDevice;
                    return;
                }

                //if device list is empty, then try find a terminal
                var firstTerminal = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.TerminalLive).ToList().FirstOrDefault();
                if (firstTerminal != null)
                {
                    CurrentDataSourceInfo = firstTerminal;
                }
                return;
            }

            var index = devices.IndexOf(currentSelectDeviceItem);
            // With cameras A, B, C selected at C, index 2 equals Count - 1, so a terminal is
            // preferred next.
            if (index == devices.Count - 1)
            {
                TryPreferSelectTerminal(devices);
            }
            else
            {
                CurrentDataSourceInfo = devices.ElementAt(index + 1);
            }
        }

        /// <summary>
        /// After the last camera, goes to the first terminal, or wraps to the first camera when no
        /// terminal is online.
        /// </summary>
        private void TryPreferSelectTerminal(List<LiveDataSourceInfo> devices)
        {
            var firstTerminal = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.TerminalLive).ToList().FirstOrDefault();
            if (firstTerminal != null)
            {
                CurrentDataSourceInfo = firstTerminal;
                return;
            }

            var firstDevice = devices.FirstOrDefault();
            if (firstDevice != null)
            {
                CurrentDataSourceInfo = firstDevice;
            }
        }


        /// <summary>
        /// Used when no live model is set yet; prefers a camera over a terminal.
        /// </summary>
        private void TryFindFirstInputDevice()
        {
            var firstDevice = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.VideoInputDevice).ToList().FirstOrDefault();
            if (firstDevice != null)
            {
                CurrentDataSourceInfo = firstDevice;
                return;
            }

            var firstTerminal = DataSourceInfos.Where(x => x.LiveDataSourceType == LiveDataSourceType.TerminalLive).ToList().FirstOrDefault();
            if (firstTerminal != null)
            {
                CurrentDataSourceInfo = firstTerminal;
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch, so entries for removed devices or terminals that went
        /// offline disappear.
        /// </summary>
        protected override void RefreshDataSource()
        {
            var dataSourceInfos = new List<LiveDataSourceInfo>();
            var cameraDevices = AppManager.Instance.GetManager<IPlatformManager>().DeviceManager.CameraDevices.ToList();
            foreach (var device in cameraDevices)
            {
                dataSourceInfos.Add(new LiveDataSourceInfo(LiveDataSourceType.VideoInputDevice, device.Id, device.Name));
            }

            // Offline terminals are left out, so they can never be selected.
            var terminals = _liveUsManager.Terminals.Where(x => x.IsOnline).ToList();
            foreach (var terminal in terminals)
            {
                dataSourceInfos.Add(new LiveDataSourceInfo(LiveDataSourceType.TerminalLive, terminal.Id, terminal.TerminalDisplayName));
            }

            DataSourceInfos = dataSourceInfos;

            // Restores the saved selection by Id; because cameras are added first, a camera wins
            // if a camera and a terminal share an Id.
            CurrentDataSourceInfo = DataSourceInfos.FirstOrDefault(x => x.Id == _terminalParameter.Value);
            if (CurrentDataSourceInfo == null)
            {
                // Falls back to the first entry, which is the first camera if any; with an empty
                // list this stays null.
                CurrentDataSourceInfo = DataSourceInfos.FirstOrDefault();
            }
        }

        protected override void OnCurrentDataSourceInfoChanged(LiveDataSourceInfo e)
        {
            Logger.WriteLineInfo("ChangeDevice audit - OnCurrentDataSourceInfoChanged begin");
            var id = e.Id;
            // Persisting both Id and type lets the next RefreshDataSource restore this choice.
            _terminalParameter.Value = id;
            _terminalLiveDataSourceType.Value = e.LiveDataSourceType.ToString();
            DataSource.DeviceId = id;
            // The two checks are separate, so a source of any other type leaves LiveModel
            // unchanged while DeviceId is still updated.
            if(e.LiveDataSourceType == LiveDataSourceType.VideoInputDevice)
            {
                DataSource.LiveModel = _pusher;
            }
            if (e.LiveDataSourceType == LiveDataSourceType.TerminalLive)
            {
                DataSource.LiveModel = _player;
            }
            Logger.WriteLineInfo("ChangeDevice audit - OnCurrentDataSourceInfoChanged end");
            // The base handler runs only after DataSource already holds the new DeviceId and
            // LiveModel.
            base.OnCurrentDataSourceInfoChanged(e);
        }
    }
}
