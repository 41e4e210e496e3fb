using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// Keeps each downloaded teaching image as a file named after its Id in a per-account folder;
    /// storing one gives it the Path of that file, which the image display opens.
    /// </summary>
    internal class TeachingImageStorage : StorageBase
    {
        private string _teachingImageFolder;

        protected override void OnInitialize()
        {
            _teachingImageFolder = Path.Combine(PlatformManager.AccountIdFolder, "TeachingImage");
            CreateFolderIfNotExist(_teachingImageFolder);
        }

        public override void Store<T>(T model)
        {
            var teachingImage = model as TeachingImageData;
            if (teachingImage != null)
            {
                teachingImage.Path = Path.Combine(_teachingImageFolder, teachingImage.Id);
                FileHelper.SaveFile(teachingImage.Path, teachingImage.ImageDatas);
            }
        }

        public override T Get<T>(string key)
        {
            var filePath = Path.Combine(_teachingImageFolder, key);
            if (typeof(T) == typeof(TeachingImageData) && File.Exists(filePath))
            {
                return new TeachingImageData { Id = key, Path = filePath } as T;
            }
            return default(T);
        }

        public override IEnumerable<T> GetAll<T>()
        {
            return GetFilesByPath(_teachingImageFolder).Select(f => new TeachingImageData { Id = f.Name, Path = f.FullName }).ToList() as IEnumerable<T>;
        }
    }
}
