/*
 * Serves as the shared base for live video previewers: the constructor builds a
 * LivePreviewDataSource whose frame and status callbacks are re-raised as this object's
 * PreviewImageReceived and VideoStatusChanged events. Subclasses fill DataSourceInfos and
 * CurrentDataSourceInfo from RefreshDataSource, and both setters raise their change events only
 * when the stored reference changes. IsActive drives the lifecycle: switching it off closes the
 * data source, and switching it on asks the subclass to refresh its sources. Device choice goes
 * either through the abstract ChangeDevice() or through the overload that takes an explicit
 * source.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public abstract class BasePreviewer : IVideoPreviewer
    {
        /// <summary>
        /// Created once in the constructor and kept for the object's life; CameraPreviewer sets its
        /// DeviceId and LiveModel whenever the current source changes.
        /// </summary>
        protected readonly LivePreviewDataSource DataSource;
        private bool _isActive;
        private IList<LiveDataSourceInfo> _dataSourceInfos = new List<LiveDataSourceInfo>();
        private LiveDataSourceInfo _currentDataSourceInfo;

        public abstract void SetPushConfiguration(SmartDevicePushConfiguration smartDevicePushConfiguration);

        public abstract void ChangeDevice();
        
        protected abstract void RefreshDataSource();

        protected IList<LiveDataSourceInfo> DataSourceInfos
        {
            get { return _dataSourceInfos; }
            set
            {
                // Equals(object, object) falls back to List's reference equality here, so
                // assigning a fresh list with the same items still raises DataSourceChanged.
                if (!Equals(_dataSourceInfos, value))
                {
                    _dataSourceInfos = value;
                    OnDataSourceChanged(_dataSourceInfos);
                }
            }
        }

        protected LiveDataSourceInfo CurrentDataSourceInfo
        {
            get { return _currentDataSourceInfo; }
            set
            {
                // Compares references: a new info object with the same Id counts as a change and
                // raises the event, while assigning null over null does not.
                if (!ReferenceEquals(_currentDataSourceInfo, value))
                {
                    _currentDataSourceInfo = value;
                    OnCurrentDataSourceInfoChanged(CurrentDataSourceInfo);
                }
            }
        }

        public event System.EventHandler<VideoFrameData> PreviewImageReceived;
        public event System.EventHandler<LiveStatus> VideoStatusChanged;
        public event System.EventHandler<IList<LiveDataSourceInfo>> DataSourceChanged;
        public event System.EventHandler<LiveDataSourceInfo> CurrentDataSourceInfoChanged;


        protected BasePreviewer()
        {
            DataSource = new LivePreviewDataSource(OnPreviewImageReceived, OnVideoStatusChanged);
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    // IsActive still holds the old value here, so the source is closed only on a
                    // true-to-false switch, and before the field changes.
                    if (IsActive == true)
                    {
                        DataSource.Close();
                    }

                    _isActive = value;
                    if (IsActive == true)
                    {
                        // Runs only on a false-to-true switch; setting the same value again skips
                        // the whole block, so there is no duplicate refresh.
                        RefreshDataSource();
                    }
                }
            }
        }

        public void ChangeDevice(LiveDataSourceInfo dataSourceInfo)
        {
            CurrentDataSourceInfo = dataSourceInfo;
        }

        protected virtual void OnPreviewImageReceived(object sender, VideoFrameData e)
        {
            var handler = PreviewImageReceived;
            handler?.Invoke(this, e);
        }

        protected virtual void OnDataSourceChanged(IList<LiveDataSourceInfo> e)
        {
            var handler = DataSourceChanged;
            handler?.Invoke(this, e);
        }

        protected virtual void OnCurrentDataSourceInfoChanged(LiveDataSourceInfo e)
        {
            var handler = CurrentDataSourceInfoChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Unwraps LiveStatusData so subscribers receive only its Status.
        /// </summary>
        protected virtual void OnVideoStatusChanged(object sender, LiveStatusData e)
        {
            var handler = VideoStatusChanged;
            handler?.Invoke(this, e.Status);
        }
    }
}
