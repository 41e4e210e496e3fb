/*
 * Keeps terminal images as files named after the terminal ID with a .png extension, in a
 * TerminalImage folder under the account's folder. Store writes the image bytes, Get and GetAll
 * read them back, and Delete removes a file. OnInitialize sets and creates the folder and must run
 * before the other methods.
 */
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;


namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    internal class TerminalImageStorage : StorageBase
    {
        private string _termianlImageFolder;
        
        private const string ImageExtension = ".png";
        protected override void OnInitialize()
        {
            _termianlImageFolder = Path.Combine(PlatformManager.AccountIdFolder, "TerminalImage");
            CreateFolderIfNotExist(_termianlImageFolder);
        }

        public override void Store<T>(T model)
        {
            var terminalImage = model as TerminalImageData;
            if (terminalImage != null)
            {
                // Terminal "t1" is written to TerminalImage/t1.png, and the bytes are saved as
                // given without any conversion.
                var fileName = Path.Combine(_termianlImageFolder, terminalImage.Id + ImageExtension);                
                var imageDatas = terminalImage.ImageDatas;
                FileHelper.SaveFile(fileName, imageDatas);
            }
        }

        public override T Get<T>(string key)
        {
            // Other requested types and missing files give default(T). Only this method fills
            // FilePath.
            if (typeof (T) == typeof (TerminalImageData))
            {
                var filePath = Path.Combine(_termianlImageFolder, key + ImageExtension);
                if (File.Exists(filePath))
                {
                    var readAllBytes = File.ReadAllBytes(filePath);
                    return new TerminalImageData() { Id = key, ImageDatas = readAllBytes, FilePath = filePath} as T;
                }
            }
            return default(T);
        }

        public override void Delete<T>(string id)
        {
            if (typeof(T) == typeof(TerminalImageData))
            {
                var filePath = Path.Combine(_termianlImageFolder, id + ImageExtension);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }


        public override IEnumerable<T> GetAll<T>()
        {
            // Each file returned for the folder is read fully into memory, with its name minus the
            // extension as the Id. FilePath stays unset here.
            var files = GetFilesByPath(_termianlImageFolder);
            var resultList = new List<TerminalImageData>();
            foreach (var file in files)
            {
                var readAllBytes = File.ReadAllBytes(file.FullName);
                var result = new TerminalImageData()
                {
                    Id = Path.GetFileNameWithoutExtension(file.FullName),
                    ImageDatas = readAllBytes
                };
                resultList.Add(result);
            }
            // For T other than TerminalImageData or a type it converts to by reference, the cast
            // gives null.
            return resultList as IEnumerable<T>;
        }
    }
}
