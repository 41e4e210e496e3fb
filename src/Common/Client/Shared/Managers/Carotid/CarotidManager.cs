using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities.Executors;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Carotid
{
    /// <summary>
    /// Keeps the storage tokens of the carotid 3D models that exam datas carry and fetches their
    /// surface and model files, one model at a time, into the account's "Carotid3D" folder, as
    /// "{id}.surface" and "{id}.mdl". A token is the file's name on the carotid storage server,
    /// which the cloud client's Carotid module asks the server for.
    /// </summary>
    public class CarotidManager : ClientManager, ICarotidManager
    {
        private readonly object _locker = new object();
        private readonly Dictionary<string, Carotid3DTokensInfo> _tokens = new Dictionary<string, Carotid3DTokensInfo>();
        private readonly HashSet<string> _fetchedIds = new HashSet<string>();
        private readonly SequenceExecutor<Carotid3DTokensInfo> _downloader = new SequenceExecutor<Carotid3DTokensInfo>("GetCarotid3DFiles");

        public void StoreCarotidTokens(IEnumerable<Carotid3DTokensInfo> carotidTokensInfos)
        {
            lock (_locker)
            {
                foreach (var tokensInfo in carotidTokensInfos.Where(t => t != null && !string.IsNullOrEmpty(t.Id)))
                {
                    _tokens[tokensInfo.Id] = tokensInfo;
                }
            }
        }

        /// <summary>
        /// Queues every stored model not fetched yet.
        /// </summary>
        public void StartGet3DTokensInfo()
        {
            List<Carotid3DTokensInfo> toFetch;
            lock (_locker)
            {
                toFetch = _tokens.Values.Where(t => !_fetchedIds.Contains(t.Id)).ToList();
                toFetch.ForEach(t => _fetchedIds.Add(t.Id));
            }
            foreach (var tokensInfo in toFetch)
            {
                _downloader.Add(Get3DFiles, tokensInfo);
            }
        }

        /// <summary>
        /// A model that fails is logged and may be queued again by the next start.
        /// </summary>
        private bool Get3DFiles(Carotid3DTokensInfo tokensInfo)
        {
            try
            {
                var folder = Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder, "Carotid3D");
                Directory.CreateDirectory(folder);
                GetFile(tokensInfo.SurfaceFileToken, Path.Combine(folder, tokensInfo.Id + ".surface"));
                GetFile(tokensInfo.MdlFileToken, Path.Combine(folder, tokensInfo.Id + ".mdl"));
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get carotid 3D files of {tokensInfo.Id} error:{e}");
                lock (_locker)
                {
                    _fetchedIds.Remove(tokensInfo.Id);
                }
            }
            return true;
        }

        private static void GetFile(string fileName, string filePath)
        {
            if (string.IsNullOrEmpty(fileName) || File.Exists(filePath))
            {
                return;
            }
            AppManager.Instance.GetManager<IvCloudClientManager>().Carotid.GetFile(fileName, filePath);
        }

        protected override void OnDisposeManagedResource()
        {
            _downloader.Cancel();
        }
    }
}
