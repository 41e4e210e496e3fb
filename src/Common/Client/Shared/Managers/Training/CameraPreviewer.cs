/*
 * Previews local cameras: RefreshDataSource turns the platform device manager's camera list into
 * VideoInputDevice sources and selects the camera whose Id matches the stored string parameter,
 * falling back to the first one. Whenever the current source changes, its Id is written back to
 * that parameter and to the data source, and the PushLive instance becomes the data source's live
 * model. ChangeDevice steps through the list in order, wrapping from the last camera back to the
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class CameraPreviewer : BasePreviewer
    {
        private readonly StringParameter _cameraParameter;
        private readonly PushLive _pusher;

        public CameraPreviewer(StringParameter cameraParameter)
        {
            _cameraParameter = cameraParameter;
            _pusher = new PushLive();
        }

        /// <summary>
        /// Lets a caller share an existing PushLive instead of the one the other constructor
        /// creates.
        /// </summary>
        public CameraPreviewer(PushLive pusher, StringParameter cameraParameter)
        {
            _cameraParameter = cameraParameter;
            _pusher = pusher;
        }

        public override void SetPushConfiguration(SmartDevicePushConfiguration smartDevicePushConfiguration)
        {
            _pusher.SetPushConfiguration(smartDevicePushConfiguration);
        }

        public override void ChangeDevice()
        {
            // No live model yet means no camera has gone through OnCurrentDataSourceInfoChanged,
            // so the first source is taken instead of the next one.
            if (DataSource.LiveModel == null)
            {
                TryFindFirstInputDevice();
            }
            else
            {
                TryFindNextInputDevice();
            }
        }

        private void TryFindNextInputDevice()
        {
            var list = DataSourceInfos.ToList();
            // The current position is found from the data source's DeviceId, the value last
            // written in OnCurrentDataSourceInfoChanged.
            string id = DataSource.DeviceId;
            var curent = list.FirstOrDefault(c => c.Id == id);
            if (curent != null)
            {
                var indx = list.IndexOf(curent);
                // Wraps around: with cameras A, B, C and C current, index 2 equals Count - 1 and A
                // is chosen; with B current, C is chosen.
                if (indx == list.Count - 1)
                {
                    CurrentDataSourceInfo = list.FirstOrDefault();
                }
                else
                {
                    CurrentDataSourceInfo = list.ElementAt(indx + 1);
                }
            }
            else
            {
                // A DeviceId missing from the refreshed list, such as an unplugged camera,
                // restarts at the first source.
                CurrentDataSourceInfo = list.FirstOrDefault();
            }
        }

        private void TryFindFirstInputDevice()
        {
            CurrentDataSourceInfo = DataSourceInfos.FirstOrDefault();
        }

        protected override void RefreshDataSource()
        {
            var dataSourceInfos = new List<LiveDataSourceInfo>();
            var cameraDeviceInfos = AppManager.Instance.GetManager<Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.IPlatformManager>().DeviceManager.CameraDevices.ToList();
            foreach (var cameraDevice in cameraDeviceInfos)
            {
                dataSourceInfos.Add(new LiveDataSourceInfo(LiveDataSourceType.VideoInputDevice,
                    cameraDevice.Id, cameraDevice.Name));
            }
            DataSourceInfos = dataSourceInfos;
            // Prefers the camera saved in the parameter so a refresh reopens the same device; the
            // fallback below runs only when that camera is no longer listed.
            CurrentDataSourceInfo = DataSourceInfos.FirstOrDefault(x => x.Id == _cameraParameter.Value);
            if (CurrentDataSourceInfo == null)
            {
                CurrentDataSourceInfo = DataSourceInfos.FirstOrDefault();
            }
        }

        protected override void OnCurrentDataSourceInfoChanged(LiveDataSourceInfo e)
        {
            var deviceId = e.Id;
            // Writing the Id back here is what lets the next RefreshDataSource reselect this
            // camera.
            _cameraParameter.Value = deviceId;
            DataSource.DeviceId = deviceId;
            if (e.LiveDataSourceType == LiveDataSourceType.VideoInputDevice)
            {
                DataSource.LiveModel = _pusher;
            }
            base.OnCurrentDataSourceInfoChanged(e);
        }
    }
}
