/*
 * Holds a paged list of uploaded videos fetched through the client manager's Training API. Change
 * events from its notifying list are re-raised as VideoCollectionChanged. RefreshVideos either
 * restarts from page 0 or fetches the next page, and UpdateCacheVideos merges the results by Id.
 * New videos are added, while changed ones are reported through VideoDetailUpdated without
 * replacing the listed object. Videos whose poster is not in the local data store go onto a
 * sequential executor, which downloads the poster, stores it under the id part of the poster token
 * and reports a PosterToken update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Storage;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class HistoryVideo : IDisposable
    {
        /// <summary>
        /// Page size sent to the server; the constructor lowers it to 10 for mobile-device logins.
        /// </summary>
        private readonly int pageSize = 20;
        /// <summary>
        /// Next page to request when loading more; a full refresh resets it to 0.
        /// </summary>
        private int _pageIndex;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly ILocalDataManager _localDataManager;
        /// <summary>
        /// Runs poster downloads one after another, off the caller's thread;
        /// CancelDownloadVideosPosterAsync cancels it.
        /// </summary>
        private readonly SequenceExecutor<LocalVideo> _downLoadVideoPosters = new SequenceExecutor<LocalVideo>("DownLoadVideoPosters");
        /// <summary>
        /// Created in the constructor with CollectionChangedCallback, so each change notification
        /// from it leads to VideoCollectionChanged.
        /// </summary>
        private readonly NotificationList<LocalVideo> _videos;

        /// <summary>
        /// Exposes the list itself, not a copy.
        /// </summary>
        public IList<LocalVideo> Videos => _videos;
        private VideoFilter _filter;

        public HistoryVideo()
        {
            _filter = new VideoFilter();
            // Managers are resolved once here, so AppManager must have them registered before this
            // object is built.
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _videos = new NotificationList<LocalVideo>(CollectionChangedCallback, 4);
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            if (platformManager.LoginSource == Protocol.Infrastructures.LoginSource.MobileDevice)
            {
                pageSize = 10;
            }

        }

        public event EventHandler<VideoDetailUpdateArgs> VideoDetailUpdated;

        protected virtual void OnLocalVideoCollectionChanged(CollectionChangedArgs<LocalVideo> e)
        {
            VideoCollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Forwards list changes to VideoCollectionChanged unchanged.
        /// </summary>
        private void CollectionChangedCallback(object sender, CollectionChangedArgs<LocalVideo> collectionChangedArgs)
        {
            //不缓存
            OnLocalVideoCollectionChanged(collectionChangedArgs);
        }

        /// <summary>
        /// Returns false and leaves Videos untouched when the server returns null. Trace with
        /// pageSize 20: a full refresh sets the index to 0 and loads page 0. The next load-more
        /// turns 0 into 1, loads page 1 and, if it got at least 20 items, moves to 2. A short page
        /// keeps the index, so the next load-more asks for the same page again, and matching Ids
        /// are updated rather than added twice.
        /// </summary>
        public bool RefreshVideos(bool isMore, string keyWord)
        {
            IEnumerable<LocalVideo> serverVideos = null;
            if (isMore)
            {
                _pageIndex = _pageIndex == 0 ? _pageIndex + 1 : _pageIndex;
                serverVideos = _miviVelClientManager.Training.GetUploadVideos(_pageIndex, pageSize, keyWord);
                if (serverVideos != null && serverVideos.Count() >= pageSize)
                {
                    _pageIndex++;
                }
            }
            else
            {
                // A full refresh always restarts at page 0.
                _pageIndex = 0;

                serverVideos = _miviVelClientManager.Training.GetUploadVideos(_pageIndex, pageSize, keyWord);
            }

            if (serverVideos != null)
            {
                UpdateCacheVideos(serverVideos, isMore);
                return true;
            }
            return false;
        }

        private void UpdateCacheVideos(IEnumerable<LocalVideo> servervideos, bool isMore)
        {
            //查找新添加的课程，这个时候可能UploadStatus会有变化
            servervideos = servervideos.OrderByDescending(v => v.CreateTime).ToList();
            // Results are sorted newest first and materialized so the sequence is enumerated once.
            // Posters needing a download are collected here and queued only after the list scope
            // below is left.
            var postVideos = new List<LocalVideo>();
            // All list edits happen inside the list's LockOnCollectionChanged scope, which is
            // disposed before any poster download is queued.
            using (_videos.LockOnCollectionChanged())
            {
                if (!isMore)
                {
                    // A full refresh deletes the listed videos from the local data store and
                    // empties the list before the new page is merged.
                    _localDataManager.DeleteMany(_videos);
                    _videos.Clear();
                }
                foreach (var video in servervideos)
                {
                    // Matching is by Id only; an existing entry keeps its object, and only the
                    // changed properties are reported.
                    var currentVideo = _videos.FirstOrDefault(m => m.Id == video.Id);
                    //已经存在更新
                    if (currentVideo != null)
                    {
                        var detailItems = GetModifedItems(currentVideo, video).ToList();
                        if (detailItems.Any())
                        {
                            UpdateLocalVideo(video, detailItems);
                        }
                    }
                    else
                    {
                        _videos.Add(video);
                    }
                    //如果缓存中没有需要下载
                    if (!CheckLocalVideoPoster(video.PosterToken))
                    {
                        // A token that is empty or does not split into exactly two parts counts as
                        // not cached, so the video is still queued; DownLoadVideoPoster then
                        // returns false for an empty token.
                        postVideos.Add(video);
                    }
                }
            }
            if (!postVideos.Any())
                return;
            foreach (var video in postVideos)
            {
                // Each video becomes a separate item on the sequential executor, processed by
                // DownLoadVideoPoster.
                _downLoadVideoPosters.Add(DownLoadVideoPoster, video);
            }
        }

        /// <summary>
        ///     异步保存更新视频图片
        /// </summary>
        protected bool DownLoadVideoPoster(LocalVideo localVideo)
        {
            // Returns true once a fetch was attempted for a non-empty token, even if no bytes came
            // back. It returns false for a null video, an empty token or an exception. The
            // PosterToken update is raised only when the fetched data is non-empty.
            try
            {
                if (localVideo != null)
                {
                    if (string.IsNullOrEmpty(localVideo.PosterToken))
                    {
                        return false;
                    }
                    var posterData = GetServerVideoPoster(localVideo.PosterToken);
                    if (posterData != null && posterData.Any())
                        OnVideoDetailUpdated(localVideo.Id, new List<VideoDetailItem>
                        {
                            new VideoDetailItem(VideoDetailItemType.PosterToken, localVideo.PosterToken)
                        });
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"DownLoadVideoPoster Error: {ex}");
            }
            return false;
        }

        /// <summary>
        /// A token like "srv/123" gives id "123". The poster counts as cached when the store holds
        /// a VideoPostorData with that id and non-null ImageDatas, even an empty array.
        /// </summary>
        private bool CheckLocalVideoPoster(string posterToken)
        {
            var url = string.Empty;
            var id = SplitToken(posterToken, out url);
            if (!string.IsNullOrEmpty(id))
            {
                var videoPostorData = _localDataManager.Get<VideoPostorData>(id);
                if (videoPostorData?.ImageDatas != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored bytes only when there are more than one byte; otherwise, including
        /// for a token that does not split, it returns the default course poster.
        /// </summary>
        internal byte[] GetLocalVideoPoster(string posterToken)
        {
            var url = string.Empty;
            var id = SplitToken(posterToken, out url);
            if (!string.IsNullOrEmpty(id))
            {
                var videoPostorData = _localDataManager.Get<VideoPostorData>(id);
                if (videoPostorData?.ImageDatas != null && videoPostorData.ImageDatas.Length > 1)
                    return videoPostorData.ImageDatas;
            }
            return LoadImageHelper.LoadDefaultCoursePoster();
        }

        /// <summary>
        ///     缓存更新服务器数据
        /// </summary>
        /// <param name="posterToken"></param>
        /// <returns></returns>
        private byte[] GetServerVideoPoster(string posterToken)
        {
            var url = string.Empty;
            var id = SplitToken(posterToken, out url);
            try
            {
                // Without a url part nothing is fetched or stored, and the default poster is
                // returned.
                if (!string.IsNullOrEmpty(url))
                {
                    byte[] imageBytes = new byte[0];
                    // The storage call yields either a ByteBuffer or a FileBuffer; any other
                    // result leaves imageBytes empty, which is returned without storing.
                    var buffer = StorageHelper.GetFile(new TcpCreator(url), id, null, null, 0);
                    if (buffer is IUS.Common.IO.ByteBuffer)
                    {
                        imageBytes = (buffer as IUS.Common.IO.ByteBuffer).GetBytes();;
                    }
                    else if (buffer is IUS.Common.IO.FileBuffer)
                    {
                        IUS.Common.IO.FileBuffer fileBuffer = buffer as IUS.Common.IO.FileBuffer;
                        imageBytes = fileBuffer.ReadBytes(0, fileBuffer.Size);
                        // The FileBuffer is read in full first, then its backing file is deleted.
                        fileBuffer.DeleteFile();
                        Logger.WriteLineWarn($" Get file size large than 4M(GetServerVideoPoster) tokenId {posterToken} ,it shoud be fileBuffer");
                    }
                    if (imageBytes.Any())
                    {
                        var videoPostor = new VideoPostorData
                        {
                            Id = id,
                            ImageDatas = imageBytes
                        };
                        // Stored under the token's id, which CheckLocalVideoPoster and
                        // GetLocalVideoPoster look up later.
                        _localDataManager.Store(videoPostor);
                    }
                    return imageBytes;
                }
            }
            catch (Exception e)
            {
                //异常情况下存储默认图片
                var videoPostor = new VideoPostorData
                {
                    Id = id,
                    ImageDatas = LoadImageHelper.LoadDefaultCoursePoster()
                };
                // On failure the default poster is stored under the id, so later checks treat the
                // poster as cached and do not queue it again.
                _localDataManager.Store(videoPostor);
                Logger.WriteLineError($"Get server video poster Id:{id} ,error:{e}");
            }
            return LoadImageHelper.LoadDefaultCoursePoster();
        }

        /// <summary>
        /// Compares every public instance property of LocalVideo by reflection. Both null means
        /// equal and one null means changed. DateTime values are compared by ticks only, and other
        /// values use Equals, which compares references for types without an override. Only
        /// properties whose names parse as a VideoDetailItemType are reported, and a failure on one
        /// property is logged and skipped.
        /// </summary>
        protected IEnumerable<VideoDetailItem> GetModifedItems(LocalVideo oldVideo, LocalVideo newVideo)
        {
            var changedItems = new List<VideoDetailItem>();
            foreach (var props in typeof(LocalVideo).GetProperties())
            {
                try
                {
                    bool isDifferent;
                    var newValue = props.GetValue(newVideo);
                    var oldValue = props.GetValue(oldVideo);
                    if (oldValue == null && newValue == null)
                    {
                        isDifferent = false;
                    }
                    else if (oldValue == null || newValue == null)
                    {
                        isDifferent = true;
                    }
                    else if (props.PropertyType == typeof(DateTime))
                    {
                        isDifferent = DateTime.Compare((DateTime)oldValue, (DateTime)newValue) != 0;
                    }
                    else
                    {
                        isDifferent = !oldValue.Equals(newValue);
                    }

                    if (isDifferent && Enum.TryParse(props.Name, out VideoDetailItemType itemType))
                    {
                        //对封面单独做特殊处理
                        if (itemType == VideoDetailItemType.PosterToken)
                        {
                            // PosterToken changes are left out here, because DownLoadVideoPoster
                            // reports poster updates after the image is fetched.
                            continue;
                        }
                        changedItems.Add(new VideoDetailItem(itemType, newValue));
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Get changed video detail failed :{e}");
                }
            }

            return changedItems;
        }

        private string SplitToken(string imageToken, out string url)
        {
            var id = string.Empty;
            url = string.Empty;
            if (!string.IsNullOrEmpty(imageToken))
            {
                // Exactly one '/' is required; "a/b/c" or a token without '/' gives an empty id
                // and url.
                var splitData = imageToken.Split('/');
                if (splitData.Length == 2)
                {
                    url = splitData[0];
                    id = splitData[1];
                }
            }
            return id;
        }

        protected void UpdateLocalVideo(LocalVideo video, IEnumerable<VideoDetailItem> detailItems)
        {
            // Only raises the event; the object in Videos keeps its old values.
            OnVideoDetailUpdated(video.Id, detailItems);
        }

        /// <summary>
        ///     更新VideoDetail
        /// </summary>
        protected virtual void OnVideoDetailUpdated(string videoId, IEnumerable<VideoDetailItem> detailItems)
        {
            VideoDetailUpdated?.Invoke(this, new VideoDetailUpdateArgs(videoId, detailItems));
        }

        public event EventHandler<CollectionChangedArgs<LocalVideo>> VideoCollectionChanged;

        /// <summary>
        /// Cancel runs on a thread-pool thread so the caller can await it without blocking.
        /// </summary>
        public async Task CancelDownloadVideosPosterAsync()
        {
            await Task.Run(() =>
            {
                _downLoadVideoPosters.Cancel();
            });
        }

        public void Dispose()
        {

        }
    }
}
