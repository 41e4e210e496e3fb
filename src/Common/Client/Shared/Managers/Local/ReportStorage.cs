/*
 * Saves report-related models as files under an account-specific "ExamRecords" folder and picks
 * the file layout by the model's runtime type. Remote images go to
 * <recordId>/Reports/RemoteImages/<dataId>.png, upload entries go to a flat
 * ReportUploadQueue/<examRecordId>.json queue, and reports go to
 * <recordId>/Reports/LocalReports/<timestamp>.json. Get, GetAll, GetMany and the Delete overloads
 * rebuild these same paths, so any change to a folder or file name pattern in Store must be made
 * in them too. Initialize on the base class must run first, because _storageFolder is only set in
 * OnInitialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Models;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;


namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// Types other than RemoteImage, UploadInfo and ReportInfo are ignored by Store and yield
    /// default or null from the readers.
    /// </summary>
    internal class ReportStorage : StorageBase
    {
        /// <summary>
        /// Store builds paths with this field, while Get, GetMany and Delete spell "Reports"
        /// literally, so the two must stay equal.
        /// </summary>
        public static string ReportFolder = "Reports";
        public static string RemoteCahcheFolder = "Cache";
        const string ReportUploadQueueFolderName = "ReportUploadQueue";
        private static string JsonExtension = ".json";
        const string ImageExtension = ".png";
        /// <summary>
        /// Root for all files of this storage, set once per Initialize call to
        /// AccountIdFolder/ExamRecords.
        /// </summary>
        private string _storageFolder;

        protected override void OnInitialize()
        {
            _storageFolder = Path.Combine(PlatformManager.AccountIdFolder, "ExamRecords");
            CreateFolderIfNotExist(_storageFolder);
        }

        public override void Store<T>(T model)
        {
            if (model is RemoteImage remoteImage)
            {
                // Matches the path Get rebuilds from a "recordId|dataId" key, with
                // TerminalRecordId as the record part and TerminalDataId as the file name.
                var storageFolder = Path.Combine(_storageFolder, remoteImage.TerminalRecordId, ReportFolder, "RemoteImages");

                if (!Directory.Exists(storageFolder))
                {
                    Directory.CreateDirectory(storageFolder);
                }

                var fileName = $"{remoteImage.TerminalDataId}{ImageExtension}";
                var filePath = Path.Combine(storageFolder, fileName);
                // An image that already exists is kept, so storing the same record and data id
                // twice leaves the first bytes on disk.
                if (!File.Exists(filePath))
                {
                    FileHelper.SaveFile(filePath, remoteImage.ImageBytes);
                }
            }
            else if (model is UploadInfo uploadInfo)
            {
                // One queue file per exam record id, named "<examRecordId>.json", which is the
                // name Delete<T>(string) and Delete<T>(T) rebuild.
                var examRecordId = uploadInfo.GetExamRecordId();

                var storageFolder = Path.Combine(_storageFolder, ReportUploadQueueFolderName);
                var fileName = $"{examRecordId}";

                if (!Directory.Exists(storageFolder))
                {
                    Directory.CreateDirectory(storageFolder);
                }
                UploadInfoSerializer.Serialize(Path.Combine(storageFolder, fileName + JsonExtension), uploadInfo);
            }
            else if (model is ReportInfo reportInfo)
            {
                // The record id element of the report chooses the per-record folder, which is the
                // same folder GetMany and the expression Delete scan.
                var recordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();

                var reportFolder = Path.Combine(_storageFolder, recordId, ReportFolder, "LocalReports");

                if (!Directory.Exists(reportFolder))
                {
                    Directory.CreateDirectory(reportFolder);
                }

                var createTime = (DateTime)reportInfo.ElementValues[ElementTag.CreateTime].GetValue();
                // The name is the creation time to the second plus three-digit milliseconds, so 7
                // ms gives a "-007" suffix. Two reports created in the same millisecond share one
                // file name.
                var fileName = $"{createTime:yyyyMMddHHmmss}-{createTime.Millisecond:d3}";

                ReportInfoSerializer.Serialize(Path.Combine(reportFolder, fileName + JsonExtension), reportInfo);
            }
        }

        public override T Get<T>(string key)
        {
            if (typeof(T) == typeof(ReportInfo))
            {
                // Here the key is the record id folder name, not a file name.
                var temp = Path.Combine(key, "Reports", "LocalReports");

                var fileInfos = GetFilesByPath(Path.Combine(_storageFolder, temp));

                if (fileInfos.Length != 0)
                {
                    // The newest file is chosen by file system creation time, not by the timestamp
                    // in its name.
                    var fileInfo = fileInfos.OrderByDescending(q => q.CreationTime).First();

                    var reportInfo = ReportInfoSerializer.DeSerialize(fileInfo.FullName);

                    // If deserialization gives null, the later type checks do not match and the
                    // method returns default.
                    if (reportInfo != null)
                    {
                        return reportInfo as T;
                    }
                }
            }

            if (typeof(T) == typeof(UploadInfo))
            {
                var temp = GetFilesByPath(Path.Combine(_storageFolder, ReportUploadQueueFolderName));

                // FileInfo.Name includes the extension, so the key must be the full file name such
                // as "abc.json", while Delete<T>(string) takes "abc" and appends ".json" itself.
                var result = temp.FirstOrDefault(q => q.Name == key);

                if (result != null)
                {
                    var uploadInfo = UploadInfoSerializer.DeSerialize(result.FullName);

                    if (uploadInfo != null)
                    {
                        return uploadInfo as T;
                    }
                }
            }

            if (typeof(T) == typeof(RemoteImage))
            {
                // The key must be "recordId|dataId". Any other number of parts returns default,
                // and the returned image keeps the whole key as its Id.
                var ids = key.Split('|');

                if (ids.Length == 2)
                {
                    var imagePath = Path.Combine(_storageFolder, ids[0], "Reports", "RemoteImages", $"{ids[1]}{ImageExtension}");
                    if (File.Exists(imagePath))
                    {
                        var result = new RemoteImage()
                        {
                            Id = key,
                            ImageBytes = File.ReadAllBytes(imagePath)
                        };

                        return result as T;
                    }
                }

                return default(T);
            }

            return default(T);
        }

        /// <summary>
        /// Only UploadInfo is supported. Queue entries come back newest first by file creation
        /// time, and files that deserialize to null are skipped. Other types get null, not an empty
        /// list.
        /// </summary>
        public override IEnumerable<T> GetAll<T>()
        {
            if (typeof(T) == typeof(UploadInfo))
            {
                var reportList = new List<UploadInfo>();

                var temp = GetFilesByPath(Path.Combine(_storageFolder, ReportUploadQueueFolderName));

                foreach (var fileInfo in temp.OrderByDescending(q => q.CreationTime))
                {
                    var uploadInfo = UploadInfoSerializer.DeSerialize(fileInfo.FullName);
                    if (uploadInfo != null)
                    {
                        reportList.Add(uploadInfo);
                    }
                }

                return reportList as IEnumerable<T>;
            }

            return null;
        }

        public override IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func)
        {
            if (typeof(T) == typeof(ReportInfo))
            {
                var reportList = new List<ReportInfo>();

                // Only a predicate shaped like x => x.Something == capturedLocal is understood.
                // Its right side must read a field of a closure constant, whose value is used as
                // the record id folder. The left side and the operator are never checked.
                if (((LambdaExpression)func).Body is BinaryExpression predicateBody)
                {
                    if (predicateBody.Right is MemberExpression member)
                    {
                        if (member.Expression is ConstantExpression constant)
                        {
                            // A captured local becomes a closure field, so the cast works for it.
                            // A right side that reads a property instead would make this cast
                            // throw.
                            var patientId = (string)((System.Reflection.FieldInfo)member.Member).GetValue(constant.Value);

                            var temp = Path.Combine(patientId, "Reports", "LocalReports");
                            var tempArray = GetFilesByPath(Path.Combine(_storageFolder, temp));

                            foreach (var array in tempArray)
                            {
                                var reportInfo = ReportInfoSerializer.DeSerialize(array.FullName);
                                if (reportInfo != null)
                                {
                                    reportList.Add(reportInfo);
                                }
                            }
                        }

                        // If the member is not read from a constant, an empty list is returned
                        // here rather than the base result.
                        return reportList as IEnumerable<T>;
                    }
                }
            }

            return base.GetMany(func);
        }

        /// <summary>
        /// Parses the predicate the same way as GetMany and deletes every file in that record's
        /// LocalReports folder, whatever the left side of the predicate says.
        /// </summary>
        public override void Delete<T>(Expression<Func<T, bool>> func)
        {
            if (typeof(T) == typeof(ReportInfo))
            {
                if (((LambdaExpression)func).Body is BinaryExpression predicateBody)
                {
                    if (predicateBody.Right is MemberExpression member)
                    {
                        if (member.Expression is ConstantExpression constant)
                        {
                            var patientId = (string)((System.Reflection.FieldInfo)member.Member).GetValue(constant.Value);

                            var temp = Path.Combine(patientId, "Reports", "LocalReports");

                            var tempArray = GetFilesByPath(Path.Combine(_storageFolder, temp));

                            foreach (var value in tempArray)
                            {
                                FileHelper.DeleteFile(value.FullName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only queue entries are deleted by id. The id is the exam record id without extension.
        /// </summary>
        public override void Delete<T>(string id)
        {
            if (typeof(T) == typeof(UploadInfo))
            {
                FileHelper.DeleteFile(Path.Combine(_storageFolder, ReportUploadQueueFolderName, id + JsonExtension));
            }
        }

        public override void Delete<T>(T model)
        {
            if (typeof(T) == typeof(UploadInfo))
            {
                if (model is UploadInfo uploadInfo)
                {
                    var examRecordId = uploadInfo.GetExamRecordId();

                    FileHelper.DeleteFile(Path.Combine(_storageFolder, ReportUploadQueueFolderName, examRecordId + JsonExtension));
                }
            }
            else if (typeof(T) == typeof(ReportInfo))
            {
                if (model is ReportInfo reportInfo)
                {
                    // Rebuilds the exact file name Store used, so a report whose CreateTime or
                    // RecordId changed after storing points at a different file.
                    var createTime = (DateTime)reportInfo.ElementValues[ElementTag.CreateTime].GetValue();

                    var recordId = reportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();

                    var fileName = $"{createTime:yyyyMMddHHmmss}-{createTime.Millisecond:d3}";

                    FileHelper.DeleteFile(Path.Combine(_storageFolder, recordId, "Reports", "LocalReports", fileName + JsonExtension));
                }
            }
        }
    }
}
