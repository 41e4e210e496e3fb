/*
 * Keeps one user's mapping of file tokens to image names in memory and persists it as JSON in an
 * ExamRecords folder under the platform's account folder. SetUserId sets that path and reloads the
 * mapping, but only when the id differs from the last one. Save writes the mapping back to the
 * same path. Load and Save log failures instead of throwing.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Report
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

    public static class ImageMappingManager
    {
        private static string _userId = string.Empty;
        private static string _mappingFile;

        /// <summary>
        /// Replaced on each Load, so a reference kept from earlier does not follow a later user
        /// change.
        /// </summary>
        public static FileMapping ImageMapping = new FileMapping();

        public static void SetUserId(string userId)
        {
            if (_userId.Equals(userId) == false)
            {
                _userId = userId;

                _mappingFile = Path.Combine(Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder, "ExamRecords"), "ImageMapping.json");
                Load();
            }
        }

        public static void Save()
        {
            try
            {
                FileHelper.SaveToJsonFile(ImageMapping, _mappingFile);
            }
            catch (Exception exp)
            {
                Logger.WriteLineError($"SaveImageMapping exception:{exp}");
            }
        }

        private static void Load()
        {
            try
            {
                // With no file on disk, the mapping starts empty for this user.
                ImageMapping = new FileMapping { ImageTokenMapping = new List<ImageTokenMapping>() };
                if (File.Exists(_mappingFile))
                {
                    // If reading throws, the empty mapping set above stays in place and the error
                    // is logged.
                    ImageMapping = JsonHelper.GetModelFromJsonFile<FileMapping>(_mappingFile);

                    // A file without the list gets an empty one, so GetImageName can iterate
                    // without a null check.
                    if (ImageMapping.ImageTokenMapping == null)
                    {
                        ImageMapping.ImageTokenMapping = new List<ImageTokenMapping>();
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.WriteLineError($"LoadImageMapping exception:{exp}");
            }
        }

        /// <summary>
        /// A linear search that returns the first matching token's name, or an empty string when
        /// none matches.
        /// </summary>
        public static string GetImageName(string fileToken)
        {
            foreach (var imageMapping in ImageMapping.ImageTokenMapping)
            {
                if (imageMapping.Token == fileToken)
                {
                    return imageMapping.ImageName;
                }
            }

            return string.Empty;
        }
    }
}
