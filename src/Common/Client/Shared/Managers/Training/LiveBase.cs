/*
 * Base for live-stream models that keeps IsLive, LiveUrl and IsEnabled and raises events only when
 * a value actually changes. Setting IsLive calls OnIsLiveChanging before the field changes and
 * OnIsLiveChanged after. By default these raise BeforeLiveStarted and AfterLiveStopped for a
 * change in either direction. Derived classes forward status and preview frames as this object's
 * own events, carried in the immutable LiveStatusData and VideoFrameData payloads.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public abstract class LiveBase : ILiveModel, IDisposable
    {
        private bool _isLive;
        private string _liveUrl;
        private bool _isEnabled;

        public event EventHandler EnabledStateChanged;
        public event EventHandler<LiveStatusData> VideoStatusChanged;
        public event EventHandler<VideoFrameData > PreviewImageReceived;
        /// <summary>
        /// Single callback slot, set and cleared by the register methods; derived classes decide
        /// when to call it.
        /// </summary>
        protected Action<object> LiveViewCreatedCallBack;
        public event EventHandler AfterLiveStopped;
        public event EventHandler BeforeLiveStarted;

        protected IPlatformManager PlatformManager { get; private set; }

        public bool IsLive
        {
            get => _isLive;
            set
            {
                // Handlers of BeforeLiveStarted still read the old IsLive value, while
                // AfterLiveStopped handlers see the new one.
                if (_isLive != value)
                {
                    //先发广播，再设置状态
                    OnIsLiveChanging();
                    _isLive = value;
                    OnIsLiveChanged();
                }
            }
        }

        /// <summary>
        /// An override that skips the base call suppresses AfterLiveStopped.
        /// </summary>
        protected virtual void OnIsLiveChanged()
        {
            RaiseOnIsLiveChanged();
        }

        protected void RaiseOnIsLiveChanged()
        {
            AfterLiveStopped?.Invoke(this, EventArgs.Empty);
        }
        

        protected virtual void OnIsLiveChanging()
        {
            RaiseIsLiveChanging();
        }

        protected void RaiseIsLiveChanging()
        {
            BeforeLiveStarted?.Invoke(this, EventArgs.Empty);
        }


        public string LiveUrl
        {
            get => _liveUrl;
            set
            {
                if (_liveUrl != value)
                {
                    _liveUrl = value;
                    OnLiveUrlChanged();
                }
            }
        }

        /// <summary>
        /// Empty by default; derived classes react to a new url here.
        /// </summary>
        protected virtual void OnLiveUrlChanged()
        {
            
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    EnabledStateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public String Discription { get; set; }

        protected LiveBase()
        {
            // Models start enabled, so the first assignment of false raises EnabledStateChanged.
            _isEnabled = true;
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }

        /// <summary>
        /// Shaped as an event handler so it can be subscribed to an inner source; it re-raises with
        /// this object as sender and drops the original sender.
        /// </summary>
        protected void OnVideoStatusChanged(object sender, LiveStatusData e)
        {
            VideoStatusChanged?.Invoke(this, e);
        }

        protected void OnPreviewImageReceived(object sender, VideoFrameData e)
        {
            this.PreviewImageReceived?.Invoke(this, e);
        }

        public void RegisterLiveViewCreatedCallback(Action<object> liveViewCreatedCallBack)
        {
            // Replaces any earlier callback rather than adding to it.
            this.LiveViewCreatedCallBack = liveViewCreatedCallBack;
        }

        public void UnRegisterLiveViewCreatedCallback()
        {
            this.LiveViewCreatedCallBack = null;
        }

        public virtual void Dispose()
        {
            // Raises the IsLive events only when the model was live, and OnLiveUrlChanged only
            // when the url was not already empty; subscribers stay attached.
            IsLive = false;
            LiveUrl = string.Empty;
        }
    }

    public class LiveStatusData
    {
        public LiveStatus Status { get; }

        /// <summary>
        /// Optional extra data for the status; null when not given.
        /// </summary>
        public object Param { get; }

        public LiveStatusData(LiveStatus status , object param = null)
        {
            this.Status = status;
            this.Param = param;
        }
    }

    public class VideoFrameData
    {
        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// Holds the array passed to the constructor, not a copy.
        /// </summary>
        public byte[] Data { get; }

        public VideoFrameData(int width, int height, byte[] data)
        {
            this.Width = width;
            this.Height = height;
            this.Data = data;
        }
    }
}
