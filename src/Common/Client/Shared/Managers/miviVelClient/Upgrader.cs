/*
 * Checks whether a newer client build exists and downloads its installer package into an "Upgrade"
 * folder under the platform's miviVel folder. A check runs under a lock. On iOS it asks the store
 * lookup service; on other platforms it asks the server over the shared ClientLeaf. The result
 * goes out through NewVersionFound, and the same step records it in CurrentCheckStatus. Download
 * fetches the package in resumable chunks over a separate connection to the package URL, verifies
 * its MD5 against the server's value, and raises DownloadFinished. Package files are named
 * miviVelUpgrade_<version>.apk or .exe, and CleanUpgradeFolder relies on that name to delete
 * anything not newer than the running assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Network;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.Upgrade;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Holds the connection used for version queries and the status of the last check or download,
    /// which several threads may write.
    /// </summary>
    public class Upgrader : IUpgrader, IDisposable
    {
        /// <summary>
        /// Not readonly because Reset replaces it under the check lock.
        /// </summary>
        private ClientLeaf _clientLeaf;
        private readonly UpgradePlatform _clientPlatform;
        /// <summary>
        /// Version of the assembly containing this class; it is compared with server versions,
        /// store versions and the versions in package file names.
        /// </summary>
        private readonly Version _currentVersion;
        private readonly string _upgradeFolder;
        /// <summary>
        /// Serializes version checks with Reset so a check never sees _clientLeaf swapped midway;
        /// Download does not take this lock.
        /// </summary>
        private readonly object _checkNewVersionLocker = new object();
        private bool _disposed;
        /// <summary>
        /// Written by OnNewVersionFound, Download and DoDispose; iOS checks read it to report a
        /// running download instead of checking again.
        /// </summary>
        private VersionCheckStatus _currentCheckStatus;

        public event EventHandler<NewVersionFoundEventArgs> NewVersionFound;
        /// <summary>
        /// Carries the fraction received, from 0 to 1.
        /// </summary>
        public event EventHandler<double> Dowloading;
        public event EventHandler<PackageDownloadArgs> DownloadFinished;

        public Upgrader(ClientLeaf clientLeaf)
        {
            this._currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            var platformmanager = AppManager.Instance.GetManager<IPlatformManager>();
            // The folder is created if missing and pruned of stale packages before any check or
            // download uses it.
            this._upgradeFolder = Path.Combine(platformmanager.MiviVelFolder, "Upgrade");
            if (!Directory.Exists(_upgradeFolder))
            {
                Directory.CreateDirectory(_upgradeFolder);
            }
            this.CleanUpgradeFolder();
            this._clientLeaf = clientLeaf;

            // Any OS type not listed falls to the default and takes the iOS path, so its checks go
            // to the store lookup rather than the server.
            switch (platformmanager.OSType)
            {
                case OSType.Android:
                    this._clientPlatform = UpgradePlatform.Android;
                    break;
                case OSType.PC:
                    this._clientPlatform = UpgradePlatform.PC;
                    break;
                case OSType.IOS:
                    this._clientPlatform = UpgradePlatform.IOS;
                    break;
                case OSType.Mac:
                    this._clientPlatform = UpgradePlatform.Mac;
                    break;
                default:
                    this._clientPlatform = UpgradePlatform.IOS;
                    break;
            }
        }

        ~Upgrader()
        {
            this.DoDispose();
        }

        private void CleanUpgradeFolder()
        {
            try
            {
                Logger.WriteLineInfo("CleanUpgradeFolder");
                // The pattern also matches partial downloads, such as miviVelUpgrade_2.1.0.5.tmp,
                // so they are judged by the same version rule.
                var files = Directory.GetFiles(_upgradeFolder, "miviVelUpgrade*.*");
                foreach (var file in files)
                {
                    bool cleanFile = false;
                    string[] packageInfos = Path.GetFileNameWithoutExtension(file).Split('_');
                    if (packageInfos.Length == 2)
                    {
                        //it is a proper version file, clean it when the version is not higher than current one
                        Version packageVersion;
                        if (Version.TryParse(packageInfos[1], out packageVersion))
                        {
                            if (_currentVersion >= packageVersion)
                            {
                                cleanFile = true;
                            }
                        }
                        else
                        {
                            cleanFile = true;
                        }
                    }
                    else
                    {
                        //it is a wrong format, clean it
                        cleanFile = true;
                    }
                    if (cleanFile)
                    {
                        Logger.WriteLineInfo(String.Format("CleanUpgradeFolder file:{0} begin", file));
                        try
                        {
                            // Clears a read-only flag first, because File.Delete fails on
                            // read-only files.
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            // A file that cannot be deleted is only logged, and the loop moves on
                            // to the next file.
                            Logger.WriteLineError(String.Format("CleanUpgradeFolder ex:{0} ex: {1}", file, ex));
                        }
                        Logger.WriteLineInfo(String.Format("CleanUpgradeFolder file:{0} end", file));
                    }
                }
            }
            catch (Exception ex)
            {
                // An enumeration failure is logged and swallowed, so the constructor and the
                // callers never fail here.
                Logger.WriteLineError(String.Format("CleanUpgradeFolder ex:{0}", ex));
            }
        }

        public VersionCheckStatus CurrentCheckStatus
        {
            get { return this._currentCheckStatus; }
        }

        /// <summary>
        /// Prunes first, so only packages newer than the running version remain. It then orders the
        /// full paths as strings in descending order and returns the first one, or null when none
        /// exists. Partial .tmp files never match the pattern.
        /// </summary>
        public String GetUpgradePackage()
        {
            CleanUpgradeFolder();

            var searchPatten = _clientPlatform == UpgradePlatform.Android ? "miviVelUpgrade*.apk" : "miviVelUpgrade*.exe";

            return Directory.GetFiles(_upgradeFolder, searchPatten)
                .OrderByDescending(t => t)
                .FirstOrDefault();
        }

        public void StartCheckNewVersion(bool isManual = false)
        {
            // A manual check off iOS runs on the caller's thread, so its NewVersionFound event has
            // fired by the time this returns. Every other check runs on the thread pool and raises
            // its event there.
            if (isManual && _clientPlatform != UpgradePlatform.IOS)
            {
                //run it in current thread
                DoCheckNewVersion(true);
            }
            else
            {
                Task.Run(() =>
                {
                    DoCheckNewVersion(isManual);
                });
            }
        }

        private void DoCheckNewVersion(bool isManual)
        {
            try
            {
                Alsaren.IUS.Common.Log.Logger.WriteLineInfo(String.Format("StartCheckNewVersion run isManual:{0}", isManual));
                lock (_checkNewVersionLocker)
                {
                    // While an iOS download is marked as running, the caller is told so and no
                    // store lookup is made.
                    if (_clientPlatform == UpgradePlatform.IOS && _currentCheckStatus == VersionCheckStatus.IsDownloading)
                    {
                        OnNewVersionFound(new NewVersionFoundEventArgs(isManual, VersionCheckStatus.IsDownloading, null));
                        return;
                    }   
                    else if (_clientPlatform == UpgradePlatform.IOS)
                    {
                        CheckIosNewVersion(isManual);
                    }
                    else
                    {
                        CheckNonIosNewVersion(isManual);
                    }
                }

                // Exceptions from either path land in the catch below, including
                // CanNotConnectException and ErrorDataException from CheckNewVersionFromvCloud.
                Alsaren.IUS.Common.Log.Logger.WriteLineInfo("StartCheckNewVersion done");
            }
            catch (Exception ex)
            {
                Alsaren.IUS.Common.Log.Logger.WriteLineInfo(String.Format("StartCheckNewVersion ex:{0}", ex));
                // Failure is reported even for automatic checks, and it also sets
                // CurrentCheckStatus to CheckVersionFailed.
                OnNewVersionFound(new NewVersionFoundEventArgs(isManual, VersionCheckStatus.CheckVersionFailed, null));
            }
        }

        /// <summary>
        /// An automatic check that finds the current build up to date raises no event and leaves
        /// CurrentCheckStatus as it was; a manual one reports it.
        /// </summary>
        private void CheckNonIosNewVersion(bool isManual)
        {
            var args = CheckNewVersionFromvCloud(isManual);
            var status = args.VersionCheckStatus;
            //if there is a new packge or if it is manaul, we notice user
            if (status == VersionCheckStatus.FoundNewVersion
                || status == VersionCheckStatus.NewVersionDownloaded
                || (status == VersionCheckStatus.CurrentIsLatestVersion && isManual))
            {
                OnNewVersionFound(args);
            }
        }

        private void CheckIosNewVersion(bool isManual)
        {
            using (WebClient client = new WebClient())
            {
                // The lookup region follows the UI language: Chinese uses the cn store and every
                // other language uses the us store.
                var url = String.Compare(TranslateHelper.CurrentLanguage, "Chinese", StringComparison.OrdinalIgnoreCase) == 0
                    ? "http://itunes.apple.com/cn/lookup?id=APP_STORE_ID"
                    : "http://itunes.apple.com/us/lookup?id=APP_STORE_ID";
                // A synchronous download; network or parse errors reach DoCheckNewVersion and
                // become CheckVersionFailed.
                var result = client.DownloadData(url);
                var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(result));

                // Each early return here ends the check with no event and no change to
                // CurrentCheckStatus.
                if (dic == null)
                {
                    return;
                }
                if (dic.Count < 1 || dic["resultCount"] == null)
                {
                    return;
                }

                if (Convert.ToInt32(dic["resultCount"].ToString()) <= 0)
                {
                    return;
                }

                // "results" comes back as a JSON token, so it is turned into text and parsed
                // again, and the same is done for the first entry below.
                var results = JsonConvert.DeserializeObject<List<object>>(dic["results"].ToString());
                if (results == null)
                {
                    return;
                }

                if (results.Count <= 0)
                {
                    return;
                }

                var result0 = JsonConvert.DeserializeObject<Dictionary<string, object>>(results[0].ToString());
                string version = result0.ContainsKey("version") ? result0["version"].ToString() : string.Empty;
                string description = result0.ContainsKey("releaseNotes") ? result0["releaseNotes"].ToString() : string.Empty;
                Version appStoreAppVersion = null;
                // Version.TryParse needs two to four numeric parts, so "3.2" parses while "3"
                // fails and only logs an error.
                if (Version.TryParse(version, out appStoreAppVersion) && appStoreAppVersion != null)
                {
                    //check new version
                    Logger.WriteLineInfo(string.Format("new version:{0}, current version:{1}", appStoreAppVersion, _currentVersion));
                    if (_currentVersion < appStoreAppVersion)
                    {
                        // The package info carries only the store version and release notes, with
                        // an empty URL and a null hash.
                        OnNewVersionFound(new NewVersionFoundEventArgs(isManual,
                            VersionCheckStatus.FoundNewVersion, new PackageInfo(appStoreAppVersion, String.Empty, null) { Description = description }));
                    }
                    else if (isManual)
                    {
                        OnNewVersionFound(new NewVersionFoundEventArgs(isManual, VersionCheckStatus.CurrentIsLatestVersion, null));
                    }
                }
                else
                {
                    Logger.WriteLineError(string.Format("Can not parse appStoreAppVersion:{0}", version));
                }
            }
        }

        private NewVersionFoundEventArgs CheckNewVersionFromvCloud(bool isManual)
        {
            if (!AppManager.Instance.GetManager<IvCloudClientManager>().IsConnected)
            {
                throw new CanNotConnectException();
            }

            var packageInfo = GetNewPackageVersion();
            if (packageInfo == null)
            {
                throw new ErrorDataException("GetNewPackageVersion");
            }
            var version = packageInfo.Version;

            //check new version
            Logger.WriteLineInfo(string.Format("new version:{0}, current version:{1}", version, _currentVersion));
            if (_currentVersion < version)
            {
                //get description                
                packageInfo.Description = GetNewPackageVersionDescription(version);

                var fileExtension = _clientPlatform == UpgradePlatform.Android ? ".apk" : ".exe";
                var fileName = "miviVelUpgrade_" + version + fileExtension;
                var filePath = Path.Combine(_upgradeFolder, fileName);

                VersionCheckStatus status = VersionCheckStatus.FoundNewVersion;
                if (File.Exists(filePath))
                {
                    status = VersionCheckStatus.NewVersionDownloaded;
                }

                return new NewVersionFoundEventArgs(isManual, status, packageInfo);
            }

            return new NewVersionFoundEventArgs(isManual, VersionCheckStatus.CurrentIsLatestVersion, null);
        }

        private void OnNewVersionFound(NewVersionFoundEventArgs args)
        {
            // The status is stored before handlers run, so a handler that reads CurrentCheckStatus
            // sees this result.
            this._currentCheckStatus = args.VersionCheckStatus;
            NewVersionFound?.Invoke(this, args);
        }

        /// <summary>
        /// Shape of each entry in the description JSON list: a language name and its encrypted
        /// content.
        /// </summary>
        [DataContract()]
        private class PackageDescription
        {
            [DataMember()]
            public String Language { get; set; }
            [DataMember()]
            public String Content { get; set; }
        }

        /// <summary>
        /// Returns the decrypted description for the current UI language, or an empty string when
        /// nothing matches or anything fails. Errors are logged, not thrown, so a missing
        /// description never fails the version check.
        /// </summary>
        private String GetNewPackageVersionDescription(Version version)
        {
            try
            {
                //get description
                var getdescriptionrequest = new GetVersionDescriptionRequest(
                    _clientPlatform, UpgradeType.Client, version);
                var getdescriptionresult = GetVersionDescriptionResult.Convert(
                        _clientLeaf.Send(getdescriptionrequest, 10000));
                if (getdescriptionresult != null && getdescriptionresult.Description != null
                    && getdescriptionresult.Description != String.Empty)
                {
                    var descriptions = JsonHelper.DeserializerJsonResult<List<PackageDescription>>(getdescriptionresult.Description);
                    var language = TranslateHelper.CurrentLanguage;
                    // Matches the language name without regard to case; if several entries match,
                    // the first one wins.
                    var getdescription = descriptions.FirstOrDefault(x => String.Compare(x.Language, language, StringComparison.CurrentCultureIgnoreCase) == 0);
                    if (getdescription != null)
                    {
                        return DesBuilder.Decrypt(getdescription.Content);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(String.Format("Get package desciption error:{0}", ex));
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns null when the server sends no usable result or the request throws;
        /// CheckNewVersionFromvCloud turns null into ErrorDataException. The MD5 is kept as bytes
        /// for the integrity check after download.
        /// </summary>
        private PackageInfo GetNewPackageVersion()
        {
            try
            {
                //get version
                var getversionrequest = new GetUpgradeVersionRequest(
                    _clientPlatform, UpgradeType.Client);
                var getversionresult = GetUpgradeVersionResult.Convert(
                        _clientLeaf.Send(getversionrequest, 10000));
                if (getversionresult != null)
                {
                    var downloadurl = getversionresult.UpgradeUrl;
                    var version = getversionresult.Version;
                    var fileMD5 = getversionresult.FileMD5.GetBytes();
                    return new PackageInfo(version, downloadurl, fileMD5);
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError(String.Format("Get package info error:{0}", ex));
            }

            return null;
        }

        /// <summary>
        /// Streams the whole package from one request into packagePath + ".tmp" and renames it only
        /// after the stream is closed. Each callback appends its chunk in arrival order and reports
        /// progress.
        /// </summary>
        private void GetClientPackage(ITcpCreator tcpCreator, string packagePath, UpgradePlatform platform, UpgradeType type)
        {            
            var getdatarequest = new GetUpgradeFileDataRequest(
                    platform, type);
            var downloadingFile = packagePath + ".tmp";
            using (var stream = File.Create(downloadingFile))
            {
                var downloadLeaf = new ClientLeaf(new LeafIdContext(), LeafMode.None, tcpCreator);
                try
                {
                    downloadLeaf.Send(getdatarequest, (sendResult) =>
                    {
                        var result = GetUpgradeFileDataResult.Convert(sendResult.Result);
                        if (result != null)
                        {
                            var buffer = result.FileData.GetBytes();
                            stream.Write(buffer, 0, buffer.Length);
                        }

                        // Example: chunk index 3 of a count of 10 reports 0.3.
                        var percentage = (double)sendResult.Index / (double)sendResult.Count;

                        Dowloading?.Invoke(this, percentage);
                    });
                }
                catch (Exception ex)
                {                    
                    throw ex;                    
                }
                finally
                {
                    // The dedicated connection is closed on success and on failure; a failure
                    // leaves the partial .tmp file behind.
                    downloadLeaf.Close();
                }
            }

            File.Move(downloadingFile, packagePath);
        }

        /// <summary>
        /// Downloads resumably. A partial file left by an earlier run is reopened and extended,
        /// each request asks for data starting at the byte count already on disk, and the loop runs
        /// until the reported file size is reached.
        /// </summary>
        private void GetClientPackageFile(ITcpCreator tcpCreator, string packagePath, UpgradePlatform platform, UpgradeType type, Action<double> progress = null)
        {
            var downloadLeaf = new ClientLeaf(new LeafIdContext(), LeafMode.Single, tcpCreator);
            try
            {
                if (!downloadLeaf.Online)
                {
                    throw new Exception("downloadLeaf is offline for download client package file");
                }                

                var ext = Path.GetExtension(packagePath);
                var downloadingFilePath = Path.ChangeExtension(packagePath, "tmp");

                bool filecomplete = false;

                using (var stream = File.Exists(downloadingFilePath) ? File.Open(downloadingFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite) : File.Create(downloadingFilePath))
                {
                    // Writing starts at the end so new chunks append after the bytes already
                    // saved.
                    stream.Seek(0, SeekOrigin.End);
                    while (!filecomplete)
                    {
                        int alreadyDowload = (int)stream.Length;

                        var getdatarequest = new BreakpointDownloadUpgradeFileDataRequest(
                                platform, type, alreadyDowload);
                        var token = downloadLeaf.ApplyToken();
                        var getdataresult = BreakpointDownloadUpgradeFileDataResult.Convert(downloadLeaf.Send(token, getdatarequest, 10000));
                        if (getdataresult != null)
                        {
                            BufferSaver.Save(getdataresult.FileData, stream);

                            // Example: with a FileSize of 1000, chunks that bring the length to
                            // 600 and then to 1000 finish the loop on the second pass.
                            if (stream.Length >= getdataresult.FileSize)
                            {
                                filecomplete = true;
                            }
                            else if (stream.Length <= alreadyDowload)
                            {
                                throw new Exception("no file data received for download client package file");
                            }

                            if (progress != null)
                            {
                                progress((double)stream.Length / (double)getdataresult.FileSize);
                            }
                        }
                        else
                        {
                            throw new Exception("no result received for download client package file");
                        }
                    }
                }

                packagePath = Path.ChangeExtension(packagePath, ext);
                // A complete-named file from an earlier attempt, for example one that failed the
                // MD5 check, is replaced rather than blocking the move.
                if (File.Exists(packagePath))
                {
                    File.Delete(packagePath);
                }
                File.Move(downloadingFilePath, packagePath);
                if (progress != null)
                {
                    // The final 1.0 is reported only after the rename succeeds.
                    progress(1.0);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadLeaf.Close();
            }
        }

        /// <summary>
        /// Runs in the background and returns at once. The result arrives through DownloadFinished:
        /// true with the file path, or false with an empty string on any failure.
        /// CurrentCheckStatus reads IsDownloading during the work and DownloadFinished afterwards,
        /// whatever the outcome.
        /// </summary>
        public void Download(PackageInfo packageInfo)
        {
            Task.Run(() =>
            {
                try
                {
                    CleanUpgradeFolder();

                    //same version use the same file name, if the file is a crappy file it will be covered
                    this._currentCheckStatus = VersionCheckStatus.IsDownloading;
                    var fileExtension = _clientPlatform == UpgradePlatform.Android ? ".apk" : ".exe";
                    var fileName = "miviVelUpgrade_" + packageInfo.Version + fileExtension;
                    var filePath = Path.Combine(_upgradeFolder, fileName);

                    // The package comes from packageInfo.Url over its own connection, not over
                    // _clientLeaf.
                    var tcpcreator = new TcpCreator(packageInfo.Url);
                    this.GetClientPackageFile(tcpcreator, filePath,
                        _clientPlatform, UpgradeType.Client, OnDowloading);

                    //check downloaed file integrity
                    byte[] fileMD5;
                    // The hash is computed over the file only after GetClientPackageFile has
                    // renamed it to its final name.
                    using (var stream = File.Open(filePath, FileMode.Open))
                    {
                        fileMD5 = MD5.GetHash(stream);
                    }

                    if (packageInfo.FileMD5.SequenceEqual(fileMD5))
                    {
                        DownloadFinished?.Invoke(this, new PackageDownloadArgs(true, filePath));
                    }
                    else
                    {
                        // A mismatch is caught below and reported as a failed download. The file
                        // stays on disk and is replaced by the next download of the same version.
                        throw new InvalidDataException("Package is broken.");
                    }
                }
                catch (Exception ex)
                {
                    Alsaren.IUS.Common.Log.Logger.WriteLineError(String.Format("Download upgrade package error:{0}", ex));
                    DownloadFinished?.Invoke(this, new PackageDownloadArgs(false, String.Empty));
                }
                finally
                {
                    this._currentCheckStatus = VersionCheckStatus.DownloadFinished;
                }
            });
        }

        /// <summary>
        /// Only resets the status and marks the object disposed; later calls do nothing.
        /// </summary>
        private void DoDispose()
        {
            if (!_disposed)
            {
                this._currentCheckStatus = VersionCheckStatus.None;
                _disposed = true;
            }
        }

        public void Dispose()
        {
            this.DoDispose();
            // The finalizer is skipped because its only work, DoDispose, has already run.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Swaps the query connection under the check lock. It waits for a running check to finish,
        /// and the next check uses the new connection.
        /// </summary>
        public void Reset(ClientLeaf clientLeaf)
        {
            lock (this._checkNewVersionLocker)
            {
                this._clientLeaf = clientLeaf;
            }
        }

        /// <summary>
        /// Passed as the progress callback to GetClientPackageFile, so download progress reaches
        /// Dowloading subscribers.
        /// </summary>
        protected virtual void OnDowloading(double e)
        {
            Dowloading?.Invoke(this, e);
        }    
    }
}
